using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Models.FactoryManager;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.UI.GameUi;
using Assets.Scripts.UI.GameUi.Recipes;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The stations stand in a row on MainIsland. The player steps up to one and presses E; items
    /// go into a station's slots as a drop from the bag puts them there.
    /// </summary>
    [Collection("Engine")]
    public class StationTests
    {
        private static UiPlayerPanelView Open(GameManager game, Component station)
        {
            var player = TestGame.StandBefore(game, station);
            TestGame.Press(KeyCode.E);
            return player.PlayerUiController.GameScreenView.PlayerPanel;
        }

        private static void Put(Inventory inventory, string item, int amount)
        {
            inventory.Add(ItemHolderFactory.GetItem(item, amount));
        }

        /// <summary>
        /// The HUD's attack button, one swing at a time.
        /// </summary>
        private static void Attack(UiGameScreenView screen, int times)
        {
            for (int i = 0; i < times; i++)
            {
                TestGame.Click(screen.ModeButtons.AttackButton);
                Engine.Run(0.7f);
            }
        }

        [Fact]
        public void FireplaceBurnsOneLogIn20SecondsAndGoesOutWhenTheWoodIsGone()
        {
            var game = TestGame.StartNewGame();
            var fireplace = Object.FindObjectOfType<FireplaceInteractive>();
            var panel = Open(game, fireplace).FireplacePanel;
            TestGame.Click(panel.StartButton);
            Assert.Equal("ui-station_stopped", panel.StatusLabel.text);

            Put(fireplace.FuelInventory, "wood", 3);
            TestGame.Click(panel.StartButton);
            Engine.Run(19f);
            Assert.Equal("item-wood x2", panel.FuelLabel.text.Trim());
            Assert.Equal("ui-station_working", panel.StatusLabel.text);
            Assert.True(fireplace.LightGameObject.activeSelf && fireplace.SmokeParticles.isPlaying);
            Engine.Run(2f);
            Assert.Equal("item-wood x1", panel.FuelLabel.text.Trim());
            Engine.Run(38f);
            Assert.True(fireplace.WoodlogsGameObject.activeSelf);
            Engine.Run(2f);
            Assert.Equal(string.Empty, panel.FuelLabel.text);
            Assert.Equal("ui-station_stopped", panel.StatusLabel.text);
            Assert.False(fireplace.LightGameObject.activeSelf || fireplace.SmokeParticles.isPlaying);
            Assert.Empty(game.DataManager.GameErrors);
        }

        [Fact]
        public void FurnaceSmeltsOreOverItsTimeAndSkipFinishesItForCoins()
        {
            var game = TestGame.StartNewGame();
            var furnace = Object.FindObjectOfType<FurnaceInteractive>();
            var panel = Open(game, furnace).FurnacePanel;
            Put(furnace.FuelInventory, "wood", 3);
            Put(furnace.SourceInventory, "iron_ore", 2);
            TestGame.Click(panel.StartButton);
            Engine.Run(29f);
            Assert.Equal(string.Empty, panel.DestinationLabel.text);
            Engine.Run(2f);
            Assert.Equal("item-iron x1", panel.DestinationLabel.text.Trim());
            Assert.Equal(string.Empty, panel.SourceLabel.text);
            Engine.Run(9f);
            Assert.Equal("7", panel.SkipPriceLabel.text);

            game.GameMoney.WriteMoney(20, 20);
            TestGame.Click(panel.SkipButton);

            Assert.Equal(13, game.GameMoney.GetMoneyAmount());
            Assert.Equal("item-iron x2", panel.DestinationLabel.text.Trim());
            Assert.Equal("ui-station_working", panel.StatusLabel.text);
            Assert.Empty(game.DataManager.GameErrors);
        }

        [Fact]
        public void SkipNeedsMoreCoinsThanItsPriceAndNothingStartsWithoutWood()
        {
            var game = TestGame.StartNewGame();
            var furnace = Object.FindObjectOfType<FurnaceInteractive>();
            var panel = Open(game, furnace).FurnacePanel;
            Put(furnace.SourceInventory, "iron_ore", 1);
            TestGame.Click(panel.StartButton);
            Engine.Run(1f);
            Assert.Equal("ui-station_stopped", panel.StatusLabel.text);

            Put(furnace.FuelInventory, "wood", 1);
            TestGame.Click(panel.StartButton);
            Engine.Run(14f);
            TestGame.Click(panel.SkipButton);
            Assert.Equal(0, game.GameMoney.GetMoneyAmount());
            game.GameMoney.WriteMoney(6, 6);
            TestGame.Click(panel.SkipButton);

            Assert.Equal("6", panel.SkipPriceLabel.text);
            Assert.Equal(6, game.GameMoney.GetMoneyAmount());
            Assert.Equal(string.Empty, panel.DestinationLabel.text);
            Assert.Equal("item-iron_ore", panel.StatusLabel.text);
        }

        [Fact]
        public void OvenCooksEachRecipeIn120SecondsAndHelpListsTheRecipesOnce()
        {
            var game = TestGame.StartNewGame();
            var oven = Object.FindObjectOfType<OvenInteractive>();
            for (int i = 0; i < 2; i++)
            {
                TestGame.Click(Open(game, oven).CloseButton);
            }
            var panel = Open(game, oven).OvenPanel;
            TestGame.Click(panel.HelpButton);

            var recipes = Assert.Single(Object.FindObjectsOfType<UiRecipesListView>());
            Assert.Equal(2, recipes.Grid.transform.childCount);
            var potato = recipes.Grid.transform.GetChild(1).GetComponent<RecipeItemController>();
            Assert.Equal("baked_potato", potato.ResultItemUiSprite.spriteName);
            Assert.Equal("potato", potato.Source1ItemUiSprite.spriteName);
            Assert.Equal("x2", potato.Source1ItemUiLabel.text);
            Assert.False(potato.Source2ItemUiSprite.gameObject.activeSelf);
            TestGame.Click(recipes.CloseButton);

            Put(oven.FuelInventory, "wood", 13);
            Put(oven.SourceInventory, "raw_sea_bream", 1);
            Put(oven.SourceInventory, "potato", 2);
            TestGame.Click(panel.StartButton);
            Engine.Run(119f);
            Assert.Equal(string.Empty, panel.DestinationLabel.text);
            Engine.Run(2f);
            Assert.Equal("item-cooked_sea_bream x1", panel.DestinationLabel.text.Trim());
            Assert.Equal("item-baked_potato", panel.StatusLabel.text);
            Engine.Run(120f);
            Assert.Equal("item-cooked_sea_bream x1\nitem-baked_potato x1", panel.DestinationLabel.text.Trim().Replace("\r", ""));
            Engine.Run(20f);
            Assert.Equal("ui-station_stopped", panel.StatusLabel.text);
            Assert.Equal(0, Object.FindObjectsOfType<UiRecipesListView>().Length);
            Assert.Empty(game.DataManager.GameErrors);
        }

        [Fact]
        public void RepairBenchRepairsAWornToolWithTheMaterialsItsRecipeAsks()
        {
            var game = TestGame.StartNewGame();
            var bench = Object.FindObjectOfType<RepairbenchController>();
            var bag = game.LevelManager.Player.InventoryController.PlayerInventory;
            bench.SourceInventory.Add(ItemHolderFactory.GetItem("hammer", 1, 0.4f));
            var panel = Open(game, bench).RepairbenchPanel;
            Assert.Equal("stone x1\nwood x1", panel.RecipeLabel.text.Trim().Replace("\r", ""));
            TestGame.Click(panel.StartButton);
            Assert.Equal("ui-station_stopped", panel.StatusLabel.text);

            bag.AddItem(ItemHolderFactory.GetItem("wood", 3));
            bag.AddItem(ItemHolderFactory.GetItem("stone", 3));
            TestGame.Click(panel.StartButton);
            Assert.Equal(2, bag.GetAmountResourceByName("wood"));
            Assert.Equal(2, bag.GetAmountResourceByName("stone"));
            Engine.Run(121f);

            var repaired = bench.DestinationInventory.Slots[0].PlacedItem;
            Assert.Equal("hammer", repaired.Item.Names[0]);
            Assert.Equal(1f, repaired.Condition);
            Assert.Equal(string.Empty, panel.SourceLabel.text);
            Assert.Equal("ui-station_stopped", panel.StatusLabel.text);
            Assert.Empty(game.DataManager.GameErrors);
        }

        [Fact]
        public void StationsAndPropsAreCarriedPutDownHitAndBroken()
        {
            var game = TestGame.StartNewGame();
            var crate = GameObject.Find("Crate").GetComponent<SimpleMoveableHitable>();
            var player = TestGame.StandBefore(game, crate);
            var screen = player.PlayerUiController.GameScreenView;
            var knife = screen.QuickSlotsPanel.SlotsGrid.transform.GetChild(0).gameObject;
            TestGame.Click(knife);
            Attack(screen, 2);
            Assert.Equal(0f, crate.GetHp());
            Assert.True(crate != null);

            TestGame.Press(KeyCode.F);
            Assert.Same(player.WorldInteractionController.CarryObjectPoint, crate.transform.parent);
            Input.SetKey(KeyCode.A, true);
            Engine.Run(1f);
            Input.SetKey(KeyCode.A, false);
            TestGame.Press(KeyCode.F);
            Assert.Null(crate.transform.parent);
            Assert.InRange(crate.transform.position.x, 31f, 34f);
            Assert.Equal(0.5f, crate.transform.position.y, 3);
            Assert.False(crate.GetComponent<Rigidbody>().isKinematic);

            TestGame.Click(knife);
            var fireplace = Object.FindObjectOfType<FireplaceInteractive>();
            TestGame.StandBefore(game, fireplace);
            Attack(screen, 1);
            Assert.Equal(90f, fireplace.GetHp());
            Assert.Equal(100f, fireplace.GetMaxHp());
            Attack(screen, 9);

            Assert.True(fireplace == null);
            Assert.Empty(game.DataManager.GameErrors);
        }
    }
}
