/*
 * Drives the running game through its UI to check saving and loading. It covers a pause-menu save
 * restored by Continue after a restart, Continue with no save, and scene changes by boat and
 * bunker door that must carry the player's state over. Helpers move the player by holding keys,
 * click through menus and wait for the new player object that each scene load creates. Tests then
 * compare positions, item counts, stats and game time before and after. The Engine collection runs
 * these tests one at a time, since they all drive the same static Engine, Input and scene state.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.Mechanics;
using Assets.Scripts.UI.GameUi;
using Assets.Scripts.UI.GameUi.GameDialogs;
using Assets.Scripts.UI.GameUi.InteractiveItemDialogs.PasscodeDoor;
using Assets.Scripts.UI.MainMenuUi;
using Assets.Scripts.UI.MainMenuUi.MainMenuDialogs;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    [Collection("Engine")]
    public class SaveTests
    {
        /// <summary>
        /// Strafes right until the player stands at x.
        /// </summary>
        private static void StrafeRightTo(GameManager game, float x)
        {
            var player = game.LevelManager.Player;
            Input.SetKey(KeyCode.D, true);
            // The lambda yields null until the player passes x, and Until waits for a non-null
            // result, so the player stops at or just beyond x.
            TestGame.Until(() => player.CachedTransform.position.x >= x ? player : null);
            Input.SetKey(KeyCode.D, false);
            // A tenth of a second with D released lets the player come to rest before the caller
            // reads its position or presses a key.
            Engine.Run(0.1f);
        }

        /// <summary>
        /// Waits until LevelManager.Player is a different object from the one at the call, which
        /// marks a finished scene load, and returns that new player.
        /// </summary>
        private static PlayerViewController UntilNewPlayer(GameManager game)
        {
            var old = game.LevelManager.Player;
            return TestGame.Until(() => game.LevelManager.Player != old ? game.LevelManager.Player : null);
        }

        private static void DrinkWater(GameManager game)
        {
            var screen = (UiGameScreenView)game.DisplayManager.CurrentScreen;
            // Child 1 of the quick slot grid holds the water: after one click the tests count 4
            // water bottles instead of 5, plus one empty bottle.
            TestGame.Click(screen.QuickSlotsPanel.SlotsGrid.transform.GetChild(1).gameObject);
        }

        /// <summary>
        /// Opens the pause options, saves and confirms, then runs one second so the save completes
        /// before the caller goes on.
        /// </summary>
        private static void SaveFromPauseMenu(GameManager game)
        {
            TestGame.Click(((UiGameScreenView)game.DisplayManager.CurrentScreen).OptionsButton);
            TestGame.Click(Object.FindObjectOfType<UiIngameOptionsView>().SaveButton);
            TestGame.Click(Object.FindObjectOfType<UiConfirmDialogView>().YesButton);
            Engine.Run(1f);
        }

        /// <summary>
        /// Strafes right to the bunker door, uses it and clicks the code's keys.
        /// </summary>
        private static DoorWithCodeDialogView EnterBunkerCode(GameManager game, string code)
        {
            // The door is reached at x 44, and E opens its code dialog; the caller then either
            // enters or only closes it.
            StrafeRightTo(game, 44f);
            TestGame.Press(KeyCode.E);
            return TestGame.EnterCode(code);
        }

        /// <summary>
        /// An item may sit in the quick slots or the bag, so both counts are added.
        /// </summary>
        private static int Amount(PlayerViewController player, string itemName)
        {
            var inventory = player.InventoryController.PlayerInventory;
            return inventory.QuickSlots.GetAmountResourceByName(itemName) + inventory.BagInventory.GetAmountResourceByName(itemName);
        }

        [Fact]
        public void SavedGameComesBackWholeOnContinueAfterARestart()
        {
            var game = TestGame.StartNewGame();
            var player = game.LevelManager.Player;
            // Closing instead of entering leaves the door open with no scene change, and the
            // restored save must keep that.
            TestGame.Click(EnterBunkerCode(game, "1234").CloseButton);
            var stats = player.PlayerStatsController;
            // Lowered hunger and thirst plus a drunk bottle make the saved state differ from a new
            // game's, so a restore that fell back to defaults would fail.
            stats.Hunger.UpdateStat(-40f);
            stats.Thirst.UpdateStat(-50f);
            DrinkWater(game);
            Engine.Run(10f);
            float hunger = stats.Hunger.CurrentValue, thirst = stats.Thirst.CurrentValue;
            var position = player.CachedTransform.position;
            var clock = game.LevelManager.WorldController.GameTimeController;
            float cycleTime = clock.GetCurrentCycleTime();
            SaveFromPauseMenu(game);

            game = TestGame.Start(true);
            var restarted = game;
            TestGame.Click(TestGame.Until(() => Object.FindObjectOfType<UiMainMenuScreenView>()).MenuButtonsPanel.ContinueGameButton);
            player = TestGame.Until(() => restarted.LevelManager.Player);

            Assert.Equal("MainIsland", SceneManager.GetActiveScene().name);
            Assert.Equal(position, player.CachedTransform.position);
            // Stats keep changing while the game runs, so half a unit of drift is allowed.
            Assert.Equal(hunger, player.PlayerStatsController.Hunger.CurrentValue, 0.5f);
            Assert.Equal(thirst, player.PlayerStatsController.Thirst.CurrentValue, 0.5f);
            // Five water bottles minus the one drunk gives 4, plus the single empty bottle it
            // left.
            Assert.Equal(new[] { 4, 1, 4, 1 }, new[] { Amount(player, "water_bottle"), Amount(player, "empty_bottle"), Amount(player, "canned_food_fish"), Amount(player, "knife") });
            Assert.True(Object.FindObjectOfType<BunkerDoor>().IsOpen);
            clock = game.LevelManager.WorldController.GameTimeController;
            Assert.Equal(game.DataManager.CommonParameters.StartGameDay, clock.GetCurrentGameDay());
            // Game time passes during the save and the reload, so the cycle time may be up to 2
            // ahead of the saved one but never behind it.
            Assert.InRange(clock.GetCurrentCycleTime(), cycleTime, cycleTime + 2f);
            Assert.Empty(game.DataManager.GameErrors);
        }

        [Fact]
        public void ContinueWithNoSaveStartsANewGame()
        {
            GameManager game;
            // With no save, Continue acts as New Game: the player spawns at RespawnPosition with
            // all five water bottles on the start day.
            TestGame.Click(TestGame.StartToMainMenu(out game).MenuButtonsPanel.ContinueGameButton);
            var started = game;
            var player = TestGame.Until(() => started.LevelManager.Player);

            Assert.Equal("MainIsland", SceneManager.GetActiveScene().name);
            Assert.Equal(GameObject.Find("RespawnPosition").transform.position, player.CachedTransform.position);
            Assert.Equal(5, Amount(player, "water_bottle"));
            Assert.Equal(game.DataManager.CommonParameters.StartGameDay, game.LevelManager.WorldController.GameTimeController.GetCurrentGameDay());
        }

        [Fact]
        public void BoatTakesThePlayerToAnotherIslandAndBackToWhereTheyLeft()
        {
            var game = TestGame.StartNewGame();
            // Drinking first gives 4 bottles and one empty bottle, and these counts must survive
            // both island trips.
            DrinkWater(game);
            // At x 48 the player stands by the boat, and E opens the world map.
            StrafeRightTo(game, 48f);
            var start = game.LevelManager.Player.CachedTransform.position;
            TestGame.Press(KeyCode.E);
            var map = Object.FindObjectOfType<WorldMapDialogView>();

            // Picking the island the player is already on keeps the map open but still writes save
            // data to the user.
            TestGame.Click(map.MainIsland);
            Engine.Run(1f);
            // Unity's == reports a destroyed object as null, so this shows the map was not closed.
            Assert.True(map != null);
            Assert.False(string.IsNullOrEmpty(game.GameServerApi.User.SaveData));

            TestGame.Click(map.HarborIsland);
            var player = UntilNewPlayer(game);
            Assert.Equal("HarborIsland", SceneManager.GetActiveScene().name);
            // Harbor Island always spawns the player at (20, 1, 20), while the return trip
            // restores the exact spot the player left from.
            Assert.Equal(new Vector3(20f, 1f, 20f), player.CachedTransform.position);
            Assert.Equal(4, Amount(player, "water_bottle"));

            TestGame.Press(KeyCode.E);
            TestGame.Click(Object.FindObjectOfType<WorldMapDialogView>().MainIsland);
            player = UntilNewPlayer(game);
            Assert.Equal("MainIsland", SceneManager.GetActiveScene().name);
            Assert.Equal(start, player.CachedTransform.position);
            Assert.Equal(1, Amount(player, "empty_bottle"));
            Assert.Empty(game.DataManager.GameErrors);
        }

        [Fact]
        public void BunkerDoorTakesThePlayerToTheBunkerOnlyWithItsCodeAndBack()
        {
            var game = TestGame.StartNewGame();
            var player = game.LevelManager.Player;
            // A wrong code leaves the same player object after two seconds, so no scene load
            // began.
            TestGame.Click(EnterBunkerCode(game, "4321").EnterButton);
            Engine.Run(2f);
            Assert.Same(player, game.LevelManager.Player);

            TestGame.Click(EnterBunkerCode(game, "1234").EnterButton);
            // Read before the load starts, this is where the return trip must put the player.
            var atDoor = player.CachedTransform.position;
            player = UntilNewPlayer(game);
            Assert.Equal("OihBunkerScene", SceneManager.GetActiveScene().name);
            Assert.Equal(5, Amount(player, "water_bottle"));

            // Inside the bunker, E opens the door dialog, and leaving needs no code.
            TestGame.Press(KeyCode.E);
            TestGame.Click(Object.FindObjectOfType<DoorWithCodeDialogView>().EnterButton);
            player = UntilNewPlayer(game);
            Assert.Equal("MainIsland", SceneManager.GetActiveScene().name);
            Assert.Equal(atDoor, player.CachedTransform.position);
            Assert.True(Object.FindObjectOfType<BunkerDoor>().IsOpen);
            Assert.Empty(game.DataManager.GameErrors);
        }

        [Fact]
        public void LoadGameInGameBringsBackTheLastSave()
        {
            var game = TestGame.StartNewGame();
            var player = game.LevelManager.Player;
            var saved = player.CachedTransform.position;
            SaveFromPauseMenu(game);
            // The drunk bottle and the second of walking forward happen after the save, so the
            // load must undo them.
            DrinkWater(game);
            TestGame.Hold(KeyCode.W, 1f);

            TestGame.Click(((UiGameScreenView)game.DisplayManager.CurrentScreen).OptionsButton);
            TestGame.Click(Object.FindObjectOfType<UiIngameOptionsView>().LoadButton);
            // Backing out of the load view must keep the running game and its player object.
            TestGame.Click(Object.FindObjectOfType<UiIngameLoadSaveView>().BackButton.gameObject);
            Engine.Run(1f);
            Assert.Same(player, game.LevelManager.Player);

            TestGame.Click(Object.FindObjectOfType<UiIngameOptionsView>().LoadButton);
            TestGame.Click(Object.FindObjectOfType<UiIngameLoadSaveView>().LoadGameButton.gameObject);
            player = UntilNewPlayer(game);
            // Four more seconds let the loader screen finish before its state is checked.
            Engine.Run(4f);
            Assert.Equal(saved, player.CachedTransform.position);
            Assert.Equal(5, Amount(player, "water_bottle"));
            Assert.False(game.DisplayManager.LoaderScreen.IsEnabled);
            Assert.Empty(game.DataManager.GameErrors);
        }
    }
}
