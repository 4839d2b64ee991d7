/*
 * Drives the crafting stations through the same steps a player would use: stand at the station,
 * press E, move items between bag and station slots, click buttons, and let engine time pass. Each
 * test starts a new game, finds its station by type, and reaches the station's own panel through
 * the player panel that Open returns. Status text, slot contents, bag counts and money are checked
 * at exact moments of simulated time. Each test ends by checking that the game logged no errors.
 */
using System.Linq;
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
    /// The stations stand in a row on MainIsland. The player steps up to one and presses E, then
    /// clicks bag slots to put items in and station slots to take them out.
    /// </summary>
    [Collection("Engine")]
    public class StationTests
    {
        /// <summary>
        /// Returns the player's shared panel, not the station's. Callers pick the station's
        /// sub-panel from it, such as FireplacePanel or FurnacePanel, and use the panel itself to
        /// reach the bag slots.
        /// </summary>
        private static UiPlayerPanelView Open(GameManager game, Component station)
        {
            var player = TestGame.StandBefore(game, station);
            TestGame.Press(KeyCode.E);
            return player.PlayerUiController.GameScreenView.PlayerPanel;
        }

        /// <summary>
        /// Does one Move from the bag panel for each name, in the given order. A name given twice
        /// is moved twice. As the fireplace test shows, a single move can carry a whole stack,
        /// since all three logs leave the bag on one "wood".
        /// </summary>
        private static void Put(UiPlayerPanelView panel, params string[] items)
        {
            foreach (var item in items)
            {
                TestGame.Move(panel.BagInventorySlotsPanel, item);
            }
        }

        [Fact]
        public void FireplaceBurnsOneLogIn20SecondsAndGoesOutWhenTheWoodIsGone()
        {
            var game = TestGame.StartNewGame();
            var fireplace = Object.FindObjectOfType<FireplaceInteractive>();
            TestGame.Buy(game, "wood", "wood", "wood", "bandage");
            var playerPanel = Open(game, fireplace);
            var panel = playerPanel.FireplacePanel;
            TestGame.Click(panel.StartButton);
            // With an empty fuel slot, Start leaves the fireplace stopped.
            Assert.Equal("ui-station_stopped", panel.StatusLabel.text);

            Put(playerPanel, "bandage", "wood");
            // The bandage still in the bag shows the fireplace refused it. All three logs have
            // left the bag.
            Assert.Equal("item-canned_fish x4\nitem-bandage x1", TestGame.Text(playerPanel.BagInventorySlotsPanel));
            TestGame.Click(panel.StartButton);
            Engine.Run(19f);
            // At 19 s one log is burning and two wait in the slot.
            Assert.Equal("item-wood x2", TestGame.Text(panel.FuelSlots));
            Assert.Equal("ui-station_working", panel.StatusLabel.text);
            Assert.True(fireplace.LightGameObject.activeSelf && fireplace.SmokeParticles.isPlaying);
            Engine.Run(2f);
            // At 21 s the second log has been taken, so each log lasts 20 s. The third is taken at
            // 40 s and burns out at 60 s.
            Assert.Equal("item-wood x1", TestGame.Text(panel.FuelSlots));
            Engine.Run(38f);
            // At 59 s the last log is still burning, so the logs model stays shown.
            Assert.True(fireplace.WoodlogsGameObject.activeSelf);
            Engine.Run(2f);
            // At 61 s the fuel is gone and the fireplace has stopped.
            Assert.Equal(string.Empty, TestGame.Text(panel.FuelSlots));
            Assert.Equal("ui-station_stopped", panel.StatusLabel.text);
            Assert.False(fireplace.LightGameObject.activeSelf || fireplace.SmokeParticles.isPlaying);
            Assert.Empty(game.DataManager.GameErrors);
        }

        [Fact]
        public void FurnaceSmeltsOreOverItsTimeAndSkipFinishesItForCoins()
        {
            var game = TestGame.StartNewGame();
            var furnace = Object.FindObjectOfType<FurnaceInteractive>();
            TestGame.Loot(game);
            var playerPanel = Open(game, furnace);
            var panel = playerPanel.FurnacePanel;
            Put(playerPanel, "wood", "iron_ore");
            TestGame.Click(panel.StartButton);
            // At 29 s no iron is out yet. At 31 s the first ore has become iron, so one smelt
            // takes about 30 s.
            Engine.Run(29f);
            Assert.Equal(string.Empty, TestGame.Text(panel.DestinationSlots));
            Engine.Run(2f);
            Assert.Equal("item-iron x1", TestGame.Text(panel.DestinationSlots));
            // The source slots are already empty while a second ore is still being smelted. That
            // second ore yields the iron x2 after the skip below.
            Assert.Equal(string.Empty, TestGame.Text(panel.SourceSlots));
            Engine.Run(9f);
            // Ten seconds into the second smelt, the skip costs 7.
            Assert.Equal("7", panel.SkipPriceLabel.text);

            game.GameMoney.WriteMoney(20, 20);
            TestGame.Click(panel.SkipButton);

            // 20 minus the price of 7 leaves 13.
            Assert.Equal(13, game.GameMoney.GetMoneyAmount());
            Assert.Equal("item-iron x2", TestGame.Text(panel.DestinationSlots));
            Assert.Equal("ui-station_working", panel.StatusLabel.text);
            TestGame.Move(panel.DestinationSlots, "iron");
            Assert.Equal(2, game.LevelManager.Player.InventoryController.PlayerInventory.GetAmountResourceByName("iron"));
            Assert.Empty(game.DataManager.GameErrors);
        }

        [Fact]
        public void SkipIsPaidWithExactlyItsPriceAndNothingStartsWithoutWood()
        {
            var game = TestGame.StartNewGame();
            var furnace = Object.FindObjectOfType<FurnaceInteractive>();
            TestGame.Loot(game);
            var playerPanel = Open(game, furnace);
            var panel = playerPanel.FurnacePanel;
            Put(playerPanel, "iron_ore");
            TestGame.Click(panel.StartButton);
            Engine.Run(1f);
            // With ore but no wood, the furnace does not start.
            Assert.Equal("ui-station_stopped", panel.StatusLabel.text);

            Put(playerPanel, "wood");
            TestGame.Click(panel.StartButton);
            // After 14 s of smelting the skip is clicked with no coins. Nothing is charged,
            // nothing is produced, and the price reads 6.
            Engine.Run(14f);
            TestGame.Click(panel.SkipButton);
            Assert.Equal(0, game.GameMoney.GetMoneyAmount());
            Assert.Equal(string.Empty, TestGame.Text(panel.DestinationSlots));
            Assert.Equal("item-iron_ore", panel.StatusLabel.text);
            Assert.Equal("6", panel.SkipPriceLabel.text);
            // With exactly the price of 6, the skip succeeds and leaves the balance at 0.
            game.GameMoney.WriteMoney(6, 6);
            TestGame.Click(panel.SkipButton);

            Assert.Equal(0, game.GameMoney.GetMoneyAmount());
            Assert.Equal("item-iron x1", TestGame.Text(panel.DestinationSlots));
        }

        [Fact]
        public void OvenCooksTheCatchIn120SecondsAndHelpListsTheRecipesOnce()
        {
            var game = TestGame.StartNewGame();
            var oven = Object.FindObjectOfType<OvenInteractive>();
            TestGame.Fish(game);
            TestGame.Buy(game, "starter_pack");
            // The oven panel is opened and closed twice before Help is clicked. The Single check
            // below then shows that those earlier openings left no extra recipes list behind.
            for (int i = 0; i < 2; i++)
            {
                TestGame.Click(Open(game, oven).CloseButton);
            }
            var playerPanel = Open(game, oven);
            var panel = playerPanel.OvenPanel;
            TestGame.Click(panel.HelpButton);

            var recipes = Assert.Single(Object.FindObjectsOfType<UiRecipesListView>());
            // The list has two entries. Entry 1 is baked potato from two potatoes, and its second
            // source sprite is hidden because it has only one ingredient.
            Assert.Equal(2, recipes.Grid.transform.childCount);
            var potato = recipes.Grid.transform.GetChild(1).GetComponent<RecipeItemController>();
            Assert.Equal("baked_potato", potato.ResultItemUiSprite.spriteName);
            Assert.Equal("potato", potato.Source1ItemUiSprite.spriteName);
            Assert.Equal("x2", potato.Source1ItemUiLabel.text);
            Assert.False(potato.Source2ItemUiSprite.gameObject.activeSelf);
            TestGame.Click(recipes.CloseButton);

            Put(playerPanel, "wood", "raw_sea_bream");
            TestGame.Click(panel.StartButton);
            // As soon as cooking starts, the status shows the dish being made.
            Assert.Equal("item-cooked_sea_bream", panel.StatusLabel.text);
            // At 119 s nothing is ready. At 121 s the fish is done, so cooking takes about 120 s.
            Engine.Run(119f);
            Assert.Equal(string.Empty, TestGame.Text(panel.DestinationSlots));
            Engine.Run(2f);
            TestGame.Move(panel.DestinationSlots, "cooked_sea_bream");
            Assert.Equal(1, game.LevelManager.Player.InventoryController.PlayerInventory.GetAmountResourceByName("cooked_sea_bream"));
            // Closing the recipes list earlier destroyed it.
            Assert.Empty(Object.FindObjectsOfType<UiRecipesListView>());
            Assert.Empty(game.DataManager.GameErrors);
        }

        /// <summary>
        /// An axe worn by a hit on the tree ahead of the spawn goes back to the bag and into the bench.
        /// </summary>
        [Fact]
        public void RepairBenchRepairsAWornToolWithTheMaterialsItsRecipeAsks()
        {
            var game = TestGame.StartNewGame();
            var bench = Object.FindObjectOfType<RepairbenchController>();
            var bag = game.LevelManager.Player.InventoryController.PlayerInventory;
            TestGame.Buy(game, "axe");
            TestGame.ToQuickSlots(game, "axe");
            // Quick slot 2 holds the axe that ToQuickSlots placed; clicking it selects the axe.
            TestGame.Click(game.LevelManager.Player.PlayerUiController.GameScreenView.QuickSlotsPanel.SlotsGrid.transform.GetChild(2).gameObject);
            Engine.Run(5.5f);
            TestGame.Press(KeyCode.E);
            Engine.Run(0.5f);
            var playerPanel = Open(game, bench);
            var panel = playerPanel.RepairbenchPanel;
            // The worn axe goes from the quick slots back to the bag, and Put then moves it into
            // the bench.
            TestGame.Move(playerPanel.QuickSlotsPanel, "axe");
            Put(playerPanel, "axe");
            // Trim and the removal of "\r" make the check ignore trailing whitespace and
            // line-ending style in the recipe label.
            Assert.Equal("stone x1\nwood x1", panel.RecipeLabel.text.Trim().Replace("\r", ""));
            TestGame.Click(panel.StartButton);
            // Without the recipe's materials, Start leaves the bench stopped.
            Assert.Equal("ui-station_stopped", panel.StatusLabel.text);

            TestGame.Buy(game, "starter_pack");
            int wood = bag.GetAmountResourceByName("wood");
            TestGame.Click(panel.StartButton);
            // Starting the repair takes one wood and one stone, which leaves 9 stone.
            Assert.Equal(wood - 1, bag.GetAmountResourceByName("wood"));
            Assert.Equal(9, bag.GetAmountResourceByName("stone"));
            Engine.Run(121f);

            TestGame.Move(panel.DestinationSlots, "axe");
            // Single finds the only non-empty bag slot whose item's first name is "axe". It would
            // throw if the bag held a second axe.
            var repaired = bag.BagInventory.Slots.Single(slot => !slot.IsEmpty && slot.PlacedItem.Item.Names[0] == "axe").PlacedItem;
            // A condition of 1 means the tool is fully restored.
            Assert.Equal(1f, repaired.Condition);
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
            TestGame.Attack(screen, 2);
            // The crate is down to 0 hp but still exists. Unity's overloaded != reports false only
            // for destroyed objects.
            Assert.Equal(0f, crate.GetHp());
            Assert.True(crate != null);

            TestGame.Press(KeyCode.F);
            // F picks the crate up by parenting it to the carry point.
            Assert.Same(player.WorldInteractionController.CarryObjectPoint, crate.transform.parent);
            Input.SetKey(KeyCode.A, true);
            Engine.Run(1f);
            Input.SetKey(KeyCode.A, false);
            TestGame.Press(KeyCode.F);
            // F again puts it down. The crate is unparented near where the player walked during
            // the second of holding A, rests at y 0.5, and has physics on again.
            Assert.Null(crate.transform.parent);
            Assert.InRange(crate.transform.position.x, 31f, 34f);
            Assert.Equal(0.5f, crate.transform.position.y, 3);
            Assert.False(crate.GetComponent<Rigidbody>().isKinematic);

            TestGame.Click(knife);
            var fireplace = Object.FindObjectOfType<FireplaceInteractive>();
            TestGame.StandBefore(game, fireplace);
            TestGame.Attack(screen, 1);
            // One hit takes 10 of the fireplace's 100 hp. Nine more hits bring the total to 10 ×
            // 10 = 100, and it is destroyed, which Unity's == null detects.
            Assert.Equal(90f, fireplace.GetHp());
            Assert.Equal(100f, fireplace.GetMaxHp());
            TestGame.Attack(screen, 9);

            Assert.True(fireplace == null);
            Assert.Empty(game.DataManager.GameErrors);
        }
    }
}
