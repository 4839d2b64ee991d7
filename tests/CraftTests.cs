/*
 * Drives crafting through the game's own UI. Each test starts a new game with the craft panel
 * open, finds a recipe row by its label and clicks it to craft. It then runs engine time and
 * checks inventory amounts, the progress widget and the status label. StartAndOpenCraftPanel must
 * run first in every test, because it sets the _game and _screen fields that Amount, Row and Craft
 * read.
 */
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Farming;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.UI.GameUi;
using Assets.Scripts.UI.ShopUi;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit never runs test classes in the same collection in parallel with one another.
    /// </summary>
    [Collection("Engine")]
    public class CraftTests
    {
        private GameManager _game;
        private UiGameScreenView _screen;

        /// <summary>
        /// A new game with the craft panel opened from the HUD's Craft button.
        /// </summary>
        private void StartAndOpenCraftPanel()
        {
            _game = TestGame.StartNewGame();
            _screen = (UiGameScreenView)_game.DisplayManager.CurrentScreen;
            TestGame.Click(_screen.ModeButtons.CraftButton);
        }

        private int Amount(string item)
        {
            return _game.LevelManager.Player.InventoryController.PlayerInventory.GetAmountResourceByName(item);
        }

        private GameObject Row(string item)
        {
            // Single throws unless exactly one label starts with "item-<name>:"; the colon keeps
            // "hammer" from also matching a row such as "item-hammer2: ...".
            return _screen.CraftPanel.RecipesGrid.transform.Cast<Transform>().Single(row => row.GetComponent<UILabel>().text.StartsWith("item-" + item + ":")).gameObject;
        }

        private void Craft(string item)
        {
            // The row's first child is clicked as its craft button.
            TestGame.Click(Row(item).transform.GetChild(0).gameObject);
        }

        [Fact]
        public void TheStarterPacksWoodAndStoneMakeAHammerAndAGardenBedThatOpens()
        {
            StartAndOpenCraftPanel();
            TestGame.Click(_screen.MoneyAmount.OpenShopButton);
            var shop = Object.FindObjectOfType<UiNewShopView>();
            for (int i = 0; i < 4; i++)
            {
                TestGame.Click(shop.WatchAdButton);
            }
            TestGame.Click(shop.MainCategoryButton);
            TestGame.Click(Object.FindObjectsOfType<ShopSlotController>().Single(s => s.SlotItem.Names[0] == "starter_pack").BuyButton);
            TestGame.Click(shop.CloseWindowButton);

            Assert.Equal("item-hammer: item-stone x1, item-wood x2", Row("hammer").GetComponent<UILabel>().text);
            Craft("hammer");
            Engine.Run(1.5f);
            // xUnit rounds both values to one decimal here, so any fill that rounds to 0.5 passes;
            // being half done after 1.5 s implies a craft of about 3 s.
            Assert.Equal(0.5f, _screen.CraftHud.CraftProgressWidget.ProgressSprite.fillAmount, 1);
            // At 1.5 s the hammer count is still 1; it reaches 2 only after the craft has
            // finished, at 1.5 + 1.6 = 3.1 s.
            Assert.Equal(new[] { 8, 9, 1 }, new[] { "wood", "stone", "hammer" }.Select(Amount));
            Engine.Run(1.6f);
            Assert.Equal(2, Amount("hammer"));
            Assert.False(_screen.CraftHud.CraftProgressWidget.IsEnabled());

            TestGame.StandBefore(_game, Object.FindObjectOfType<WorkbenchController>());
            Craft("garden_bed");
            Engine.Run(5.1f);
            // Wood drops from 8 to 4 over the garden bed craft, which is done at the workbench the
            // player now stands before.
            Assert.Equal(4, Amount("wood"));
            Assert.Equal(new Vector3(28f, 1f, 24.5f), Object.FindObjectOfType<GardenBedController>().transform.position);
            TestGame.Press(KeyCode.E);
            Assert.True(_screen.PlayerPanel.GardenBedPanel.IsShowing);
            Assert.Empty(_game.DataManager.GameErrors);
        }

        [Fact]
        public void TooFewResourcesTakeNothingAndABlueprintsItemIsOfferedOnceLearned()
        {
            StartAndOpenCraftPanel();
            TestGame.Buy(_game, "wood", "blueprint_oven");
            TestGame.ToQuickSlots(_game, "blueprint_oven");

            Craft("knife");
            // Running 3.5 s leaves time for any late craft result to appear; the amounts stay at 1
            // wood and 1 knife, so a failed craft takes nothing.
            Engine.Run(3.5f);
            Assert.Equal("ui-not_enough_resources", _screen.CraftPanel.StatusLabel.text);
            Assert.Equal(new[] { 1, 1 }, new[] { "wood", "knife" }.Select(Amount));
            Assert.False(Row("oven").activeSelf);
            // The third quick slot holds the blueprint placed there above; using it learns the
            // oven, and the oven row shows only after the panel is reopened.
            TestGame.Click(_screen.QuickSlotsPanel.SlotsGrid.transform.GetChild(2).gameObject);
            TestGame.Click(_screen.ModeButtons.CraftButton);
            Assert.True(Row("oven").activeSelf);
        }
    }
}
