/*
 * Tests the in-game HUD through its buttons and the player's E key. It covers the pause menu and
 * what each of its buttons opens or resets, the help browser, the error log, the car's HUD and
 * controls, and the damage flash, workbench marker and info log. OpenMenu presses the HUD's
 * options button and returns the pause menu it opens. Each test starts its own new game and reads
 * the current screen as a UiGameScreenView.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Technics;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.UI.GameUi;
using Assets.Scripts.UI.GameUi.GameDialogs;
using Assets.Scripts.UI.GameUi.InteractiveItemDialogs;
using Assets.Scripts.UI.MainMenuUi.MainMenuDialogs;
using Assets.Scripts.UI.ShopUi;
using Assets.Scripts.UI.UiHelpScripts;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    [Collection("Engine")]
    public class HudTests
    {
        private static UiIngameOptionsView OpenMenu(UiGameScreenView screen)
        {
            TestGame.Click(screen.OptionsButton);
            return Object.FindObjectOfType<UiIngameOptionsView>();
        }

        [Fact]
        public void PauseMenuButtonsRespawnOpenTheirDialogsAndThePlatformUi()
        {
            var game = TestGame.StartNewGame();
            var screen = (UiGameScreenView)game.DisplayManager.CurrentScreen;
            var car = Object.FindObjectOfType<OihCarController>();
            var carPlace = car.transform.position;
            var player = TestGame.StandBefore(game, car);
            TestGame.Press(KeyCode.E);
            // The player is now in the car, and the car is pushed 30 units away so the respawn
            // below has a distance to undo.
            car.transform.position += Vector3.forward * 30f;

            var menu = OpenMenu(screen);
            // While the pause menu is open, the HUD is in HUD_Empty; leaving the car returns it to
            // HUD_Simple.
            Assert.Equal("HUD_Empty", screen.ScreenMode);
            TestGame.Click(menu.RespawnCarButton);
            // Respawning the car puts it back where it started and takes the player out of it.
            Assert.Equal(carPlace, car.transform.position);
            Assert.Null(player.WorldInteractionController.CarController);
            Assert.Equal("HUD_Simple", screen.ScreenMode);
            TestGame.Click(OpenMenu(screen).RespawnButton);
            Assert.Equal(GameObject.Find("RespawnPosition").transform.position, player.CachedTransform.position);
            Engine.Run(1f);

            menu = OpenMenu(screen);
            TestGame.Click(menu.AchievementsButton);
            TestGame.Click(menu.RatingsButton);
            TestGame.Click(menu.ShopButton);
            TestGame.Click(menu.OptionsButton);
            var platform = game.DataManager.SocialManager.Platform;
            // Each platform screen is opened once, and the social manager's platform counts the
            // calls.
            Assert.Equal(new[] { 1, 1 }, new[] { platform.AchievementsUiOpened, platform.RatingsUiOpened });
            Assert.NotNull(Object.FindObjectOfType<UiNewShopView>());
            Assert.NotNull(Object.FindObjectOfType<UiMainMenuOptionsDialogView>());
            TestGame.Click(menu.HelpButton);
            Engine.Run(1f);
            // Unlike the buttons above, Help closes the pause menu; a second later, Unity's ==
            // reports the menu as destroyed.
            Assert.True(menu == null);
            Assert.NotNull(Object.FindObjectOfType<UiGameHelpView>());
        }

        [Fact]
        public void HelpPagesAreBrowsedByCategoryAndBackToTheGame()
        {
            var game = TestGame.StartNewGame();
            var screen = (UiGameScreenView)game.DisplayManager.CurrentScreen;
            TestGame.Click(OpenMenu(screen).HelpButton);
            var help = Object.FindObjectOfType<UiGameHelpView>();
            // Help locks the player's movement until it is closed.
            Assert.True(game.LevelManager.Player.PlayerMovementController.Locked);
            Assert.Equal(7, help.CategoryButtonsGrid.transform.childCount);
            Assert.False(help.BackButton.activeSelf);

            TestGame.Click(help.CategoryButtonsGrid.transform.GetChild(5).gameObject);
            var items = help.CategoryItemsGrid.transform;
            // The sixth category lists the car pages; its second item is the gasoline page, and
            // its fourth item stays hidden.
            Assert.Equal("help_car-gasoline", items.GetChild(1).GetComponent<ButtonController>().Label.text);
            Assert.False(items.GetChild(3).gameObject.activeSelf);
            TestGame.Click(items.GetChild(1).gameObject);
            // The page is instantiated under the content placer, which gives it Unity's "(Clone)"
            // name suffix.
            Assert.Equal("help_car-gasoline(Clone)", help.ContentPlacer.transform.GetChild(0).name);
            Assert.False(help.CategoryItemsGrid.gameObject.activeSelf);
            TestGame.Click(help.BackButton);
            // The first back returns to the item list, and the second to the categories.
            TestGame.Click(help.BackButton);
            // Destroy takes effect at the end of the frame, so the page's removal can only be
            // counted after a tick.
            Engine.Tick(TestGame.Frame);
            Assert.Equal(0, help.ContentPlacer.transform.childCount);
            Assert.True(help.CategoryButtonsGrid.gameObject.activeSelf);

            TestGame.Click(help.CloseWindowButton);
            Assert.False(game.LevelManager.Player.PlayerMovementController.Locked);
            Assert.Equal("HUD_Simple", screen.ScreenMode);
        }

        [Fact]
        public void ErrorLogPagesThroughTheGameErrorsAndWraps()
        {
            var game = TestGame.StartNewGame();
            var screen = (UiGameScreenView)game.DisplayManager.CurrentScreen;
            TestGame.Click(OpenMenu(screen).ErrorsButton);
            var log = Object.FindObjectOfType<UiIngameErrorsView>();
            Assert.Equal("ui-no_errors", log.ErrorsCount.text);
            TestGame.Click(log.NextErrorButton);
            // Stepping through an empty log shows nothing rather than failing.
            Assert.Equal(string.Empty, log.CurrentError.text);
            TestGame.Click(log.CloseWindowButton);
            Engine.Run(1f);

            // Two errors are logged; the view then counts both and shows the first.
            Debug.LogError("first");
            Debug.LogError("second");
            TestGame.Click(OpenMenu(screen).ErrorsButton);
            log = Object.FindObjectOfType<UiIngameErrorsView>();
            Assert.Equal("ui-errors_count: 2", log.ErrorsCount.text);
            Assert.Equal("first", log.CurrentErrorType.text);
            TestGame.Click(log.PrevErrorButton);
            // Going back from the first error wraps to the last, number 2, and going forward from
            // it wraps back to the first.
            Assert.Equal("ui-current_error: 2", log.CurrentError.text);
            Assert.Equal("second", log.CurrentErrorType.text);
            TestGame.Click(log.NextErrorButton);
            Assert.Equal("first", log.CurrentErrorType.text);
        }

        [Fact]
        public void TheCarShowsItsConditionDrivesOnGasTogglesItsLightsAndLetsThePlayerOut()
        {
            var game = TestGame.StartNewGame();
            var screen = (UiGameScreenView)game.DisplayManager.CurrentScreen;
            var car = Object.FindObjectOfType<OihCarController>();
            var player = TestGame.StandBefore(game, car);
            // A long press on the car opens its condition dialog instead of getting in.
            TestGame.Hold(KeyCode.E, 0.7f);
            var condition = Object.FindObjectOfType<CarConditionDialogView>();
            Assert.Equal("60/60", condition.GasolineWidget.ConditionLabel.text);
            TestGame.Click(condition.CloseWindowButton);
            Engine.Run(0.5f);

            TestGame.Press(KeyCode.E);
            Assert.Equal("HUD_Car", screen.ScreenMode);
            var start = car.transform.position;
            var accel = screen.CarControl.AccelButton;
            // The accelerate button acts while held, so the press and the release are sent through
            // its event listener around the 10 s run.
            UIEventListener.Get(accel).onPress(accel, true);
            Engine.Run(10f);
            UIEventListener.Get(accel).onPress(accel, false);
            Assert.True(car.transform.position.z - start.z > 100f);
            Assert.Equal(car.transform.position, player.CachedTransform.position);
            // The label rounds the gas to a whole number, so a level of 58.4 reads "58/60"; a
            // level under 59 means the drive burnt more than one unit.
            Assert.Equal(car.GasLevel.ToString("F0") + "/60", screen.CarControl.CarGasLevelWidget.GasAmountLabel.text);
            Assert.True(car.GasLevel < 59f);
            TestGame.Click(screen.CarControl.CarLightsButton);
            Assert.True(car.CarHeadlightGo.activeSelf);
            Assert.Equal(Color.white, screen.CarControl.CarLightsButton.GetComponent<ButtonController>().IconSprite.color);

            TestGame.Click(screen.CarControl.LeaveCarButton);
            Assert.Null(player.WorldInteractionController.CarController);
            Assert.Equal("HUD_Simple", screen.ScreenMode);
            // Leaving stops the car at once and puts the player 2.5 units from it.
            Assert.Equal(0f, car.Speed);
            Assert.Equal(2.5f, Vector3.Distance(car.transform.position, player.CachedTransform.position), 3);

            // Continue rebuilds the scene, so the screen and the car are looked up again; the
            // white icon shows the lights stayed on through the save.
            TestGame.SaveExitAndContinue(game);
            screen = (UiGameScreenView)game.DisplayManager.CurrentScreen;
            TestGame.StandBefore(game, Object.FindObjectOfType<OihCarController>());
            TestGame.Press(KeyCode.E);
            Assert.Equal(Color.white, screen.CarControl.CarLightsButton.GetComponent<ButtonController>().IconSprite.color);
        }

        [Fact]
        public void HudShowsTheDamageFlashAndTheWorkbenchMarkerAndThePopupsClear()
        {
            var game = TestGame.StartNewGame();
            var screen = (UiGameScreenView)game.DisplayManager.CurrentScreen;
            var player = game.LevelManager.Player;
            player.CachedTransform.position += Vector3.up * 30f;
            // Lifted 30 units, the player falls, and the test waits for the first drop in health.
            player.PlayerMovementController.ResetPrevPosition();
            var health = player.PlayerStatsController.Health;
            float before = health.CurrentValue;
            TestGame.Until(() => health.CurrentValue < before ? screen : null);
            Engine.Run(0.2f);
            // 0.2 s after the hit the flash is partly faded, and by 1.4 s it is gone.
            Assert.InRange(screen.ScreenEffects.WidgetToFade.alpha, 0.3f, 0.6f);
            Engine.Run(1.2f);
            Assert.Equal(0f, screen.ScreenEffects.WidgetToFade.alpha);

            var workbench = Object.FindObjectOfType<WorkbenchController>();
            TestGame.StandBefore(game, workbench);
            Engine.Tick(TestGame.Frame);
            // Standing before the workbench sets it as the current one and shows the marker;
            // moving five units to the side hides the marker.
            Assert.True(screen.CraftHud.WorkbenchMarker.activeSelf);
            Assert.Same(workbench, player.CraftController.CurrentWorkbench);
            player.CachedTransform.position += Vector3.right * 5f;
            Engine.Tick(TestGame.Frame);
            Assert.False(screen.CraftHud.WorkbenchMarker.activeSelf);

            TestGame.Click(OpenMenu(screen).RespawnButton);
            TestGame.Click(OpenMenu(screen).RespawnButton);
            // The two respawns put text in the info log, which is cleared again within 3.1 s.
            Assert.NotEqual(string.Empty, screen.ScreenCenter.InfoLog.LogLabel.text);
            Engine.Run(3.1f);
            Assert.Equal(string.Empty, screen.ScreenCenter.InfoLog.LogLabel.text);
        }
    }
}
