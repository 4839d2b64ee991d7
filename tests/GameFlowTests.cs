/*
 * Tests the way from the main menu into play. It covers the intro's scripted events with their
 * cameras and skip button, the new game's player, kit, HUD and clock, and the pause menu's exit
 * back to the menu followed by a second new game. StartIntro confirms a new game and waits for the
 * scripted events controller. CameraOf finds an event's camera by the name of the event object.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.UI.GameUi;
using Assets.Scripts.UI.GameUi.GameDialogs;
using Assets.Scripts.UI.MainMenuUi;
using Assets.Scripts.UI.MainMenuUi.MainMenuDialogs;
using Assets.Scripts.UI.UiHelpScripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    [Collection("Engine")]
    public class GameFlowTests
    {
        private static ScriptedEventsController StartIntro(UiMainMenuScreenView menu)
        {
            TestGame.Click(menu.MenuButtonsPanel.NewGameButton);
            TestGame.Click(Object.FindObjectOfType<UiConfirmDialogView>().YesButton);
            return TestGame.Until(() => Object.FindObjectOfType<ScriptedEventsController>());
        }

        private static ScriptedCameraController CameraOf(string eventId)
        {
            return GameObject.Find(eventId).GetComponentInChildren<ScriptedCameraController>();
        }

        [Fact]
        public void IntroRunsItsEventsInOrderAndEndsInTheNewGame()
        {
            GameManager game;
            var events = StartIntro(TestGame.StartToMainMenu(out game));
            var skip = events.SkipWidget.SkipButton;

            // Elapsed intro time at each check: 2 s inside the terminal with the skip button
            // hidden, 4 s with it shown, 34 s outside the terminal, 69 s in the aircraft, 134 s in
            // the aircraft by day, and 146 s with the caption showing.
            Engine.Run(2f);
            Assert.Equal("PlayerCameraInsideTerminalEvent", events.CurrentMainEvent.EventId);
            Assert.True(CameraOf("PlayerCameraInsideTerminalEvent").CameraObject.enabled);
            Assert.False(CameraOf("PlayerCameraInsideTerminalEvent").CameraFadeObject.activeSelf);
            Assert.False(skip.activeSelf);
            Engine.Run(2f);
            Assert.True(skip.activeSelf);
            Engine.Run(30f);
            Assert.Equal("PlayerCameraOutsideTerminalEvent", events.CurrentMainEvent.EventId);
            Assert.False(CameraOf("PlayerCameraInsideTerminalEvent").CameraObject.enabled);
            Engine.Run(35f);
            Assert.Equal("PlayerCameraInsideAircraftEvent", events.CurrentMainEvent.EventId);
            Engine.Run(65f);
            Assert.Equal("PlayerCameraInsideAircraftDayEvent", events.CurrentMainEvent.EventId);
            Engine.Run(12f);
            var caption = Object.FindObjectOfType<FullScreenTextController>().TextLabel;
            Assert.Equal("OCEAN IS HOME", caption.text);
            Assert.True(caption.alpha > 0f);

            // After the caption, the intro hands over to MainIsland, where the player appears.
            TestGame.Until(() => game.LevelManager.Player);
            Assert.Equal("MainIsland", SceneManager.GetActiveScene().name);
            Assert.Empty(game.DataManager.GameErrors);
        }

        [Fact]
        public void SkipCutsToTheNextPartOfTheIntro()
        {
            GameManager game;
            var events = StartIntro(TestGame.StartToMainMenu(out game));
            // 3.5 s is past the point where the skip button shows, which the first test places
            // between 2 s and 4 s.
            Engine.Run(3.5f);

            TestGame.Click(events.SkipWidget.SkipButton);

            // Skipping switches events and cameras at once, with no engine time run, and hides the
            // button again for the new event.
            Assert.Equal("PlayerCameraOutsideTerminalEvent", events.CurrentMainEvent.EventId);
            Assert.False(CameraOf("PlayerCameraInsideTerminalEvent").CameraObject.enabled);
            Assert.True(CameraOf("PlayerCameraOutsideTerminalEvent").CameraObject.enabled);
            Assert.False(events.SkipWidget.SkipButton.activeSelf);
        }

        [Fact]
        public void NewGameSpawnsThePlayerWithTheKitTheHudAndTheClock()
        {
            var game = TestGame.StartNewGame();
            var player = game.LevelManager.Player;
            Engine.Run(60f);

            // A minute in, the player has not moved from the respawn point.
            Assert.Equal(GameObject.Find("RespawnPosition").transform.position, player.CachedTransform.position);
            var screen = Assert.IsType<UiGameScreenView>(game.DisplayManager.CurrentScreen);
            Assert.Equal("item-knife x1", screen.QuickSlotsPanel.SlotsGrid.transform.GetChild(0).GetComponent<UILabel>().text);
            Assert.Equal("item-water x5", screen.QuickSlotsPanel.SlotsGrid.transform.GetChild(1).GetComponent<UILabel>().text);
            Assert.Equal(4, player.InventoryController.PlayerInventory.BagInventory.GetAmountResourceByName("canned_food_fish"));
            var clock = game.LevelManager.WorldController.GameTimeController;
            Assert.Equal(game.DataManager.CommonParameters.StartGameDay, clock.GetCurrentGameDay());
            // Sixty seconds of play should add 60 to the cycle time; one second either way is
            // allowed.
            Assert.InRange(clock.GetCurrentCycleTime(), game.DataManager.CommonParameters.StartGameCycleTime + 59f, game.DataManager.CommonParameters.StartGameCycleTime + 61f);
            Assert.Empty(game.DataManager.GameErrors);
        }

        [Fact]
        public void PauseMenuExitsToTheMainMenuAndASecondNewGameStartsClean()
        {
            var game = TestGame.StartNewGame();
            Engine.Run(30f);
            var screen = (UiGameScreenView)game.DisplayManager.CurrentScreen;

            TestGame.Click(screen.OptionsButton);
            TestGame.Click(Object.FindObjectOfType<UiIngameOptionsView>().ExitButton);
            TestGame.Click(Object.FindObjectOfType<UiConfirmDialogView>().YesButton);
            var menu = TestGame.Until(() => Object.FindObjectOfType<UiMainMenuScreenView>());

            Assert.Equal(GameManager.MainMenuScene, SceneManager.GetActiveScene().name);
            Assert.Same(menu, game.DisplayManager.CurrentScreen);
            // Unity's == reports the destroyed player as null, while WorldController is a plain
            // reference that has been cleared.
            Assert.True(game.LevelManager.Player == null);
            Assert.Null(game.LevelManager.WorldController);

            // The second game reuses the same GameManager and the menu found above, so anything
            // left over from the first game would show in the checks below.
            TestGame.StartNewGame(game, menu);
            var inventory = game.LevelManager.Player.InventoryController.PlayerInventory;
            Assert.Equal(5, inventory.QuickSlots.GetAmountResourceByName("water_bottle"));
            Assert.Equal(4, inventory.BagInventory.GetAmountResourceByName("canned_food_fish"));
            // Precision 0 compares whole numbers, so the clock must be back at the start cycle
            // time rather than carrying the first game's 30 s.
            Assert.Equal(game.DataManager.CommonParameters.StartGameCycleTime, game.LevelManager.WorldController.GameTimeController.GetCurrentCycleTime(), 0);
            Assert.Empty(game.DataManager.GameErrors);
        }
    }
}
