/*
 * Checks how the game starts. It covers the loader screen following the load and then fading out,
 * the main menu with its player id and theme music, the quit path, and the new-game confirmation
 * dialog. Each test starts the game afresh and advances the static Engine one frame or a span of
 * seconds at a time.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.UI.LoadingUi;
using Assets.Scripts.UI.MainMenuUi.MainMenuDialogs;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    [Collection("Engine")]
    public class StartTests
    {
        [Fact]
        public void MainMenuShowsThePlayerIdAndPlaysTheTheme()
        {
            GameManager game;
            var menu = TestGame.StartToMainMenu(out game);

            Assert.Empty(game.DataManager.GameErrors);
            // Build index 1 is the scene the main menu runs in after the loader.
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            Assert.Same(menu, game.DisplayManager.CurrentScreen);
            Assert.False(string.IsNullOrEmpty(game.GameServerApi.User.UserName));
            // The id shown is the user name the game server holds for this player.
            Assert.Equal("Player Id: " + game.GameServerApi.User.UserName, menu.MenuButtonsPanel.PlayerIdText.text);
            Assert.Equal("main_theme_music", SoundManager.Instance.CurrentMusic);
            Assert.Equal(game.DataManager.SettingsManager.CurrentPreset.MusicVolume, SoundManager.Instance.MusicVolume);
        }

        [Fact]
        public void ExitQuitsAndTheRunEnds()
        {
            GameManager game;
            var menu = TestGame.StartToMainMenu(out game);
            float clickTime = Time.time;

            TestGame.Click(menu.MenuButtonsPanel.ExitButton);
            // Sixty seconds of running leave Time.time where it was at the click, which shows that
            // quitting stops the run.
            Engine.Run(60f);

            Assert.True(Engine.QuitRequested);
            Assert.Equal(clickTime, Time.time);
        }

        [Fact]
        public void LoaderFollowsTheLoadThenFadesOut()
        {
            var game = TestGame.Start();
            var loader = game.DisplayManager.LoaderScreen;
            var tip = Object.FindObjectOfType<TipTextController>();

            Assert.True(loader.IsEnabled);
            Assert.True(loader.LoaderContent.activeInHierarchy);
            Assert.StartsWith("tip_text_", tip.TipText.text);
            // After one frame the bar is at 30 percent, and after the second at 60.
            Engine.Tick(TestGame.Frame);
            Assert.Equal("V" + GameVersionInfo.CurrentVersion, Object.FindObjectOfType<UiGameVersionLabel>().VersionLabel.text);
            Assert.Equal(0.3f, loader.LoadingBar.FillSprite.fillAmount);
            Assert.Equal("30%", loader.LoadingBar.ProgressLabel.text);
            Engine.Tick(TestGame.Frame);
            Assert.Equal(0.6f, loader.LoadingBar.FillSprite.fillAmount);

            // Once the menu exists, the loader hides its content and bar but keeps the background.
            // The background fades: below full alpha after 2 seconds and hidden after 3.5.
            TestGame.Until(() => Object.FindObjectOfType<Assets.Scripts.UI.MainMenuUi.UiMainMenuScreenView>());
            Assert.False(loader.LoaderContent.activeSelf);
            Assert.False(loader.LoadingBar.Root.activeSelf);
            Assert.True(loader.LoaderBackground.gameObject.activeSelf);
            Engine.Run(2f);
            Assert.True(loader.LoaderBackground.color.a < 1f);
            Engine.Run(1.5f);
            Assert.False(loader.LoaderBackground.gameObject.activeSelf);
            Assert.False(loader.IsEnabled);
        }

        [Fact]
        public void NewGameConfirmShowsItsTextsAndBackStartsNothing()
        {
            GameManager game;
            var menu = TestGame.StartToMainMenu(out game);

            TestGame.Click(menu.MenuButtonsPanel.NewGameButton);
            var dialog = Object.FindObjectOfType<UiConfirmDialogView>();
            Assert.Equal("ui-warning", dialog.TitleLabel.text);
            Assert.Equal("ui-confirm_delete_progress", dialog.WarningText.text);
            var widget = dialog.Root.GetComponent<UIWidget>();
            // The dialog fades in: below full alpha after one frame, then fully shown at normal
            // scale after half a second.
            Engine.Tick(TestGame.Frame);
            Assert.True(widget.alpha < 1f);
            Engine.Run(0.5f);
            Assert.Equal(1f, widget.alpha);
            Assert.Equal(Vector3.one, widget.cachedTransform.localScale);

            TestGame.Click(dialog.BackButton);
            // Back closes the dialog with no scene change, no loader and no selected scene.
            Engine.Run(3.5f);
            Assert.True(dialog == null);
            Assert.Equal(0f, widget.alpha);
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            Assert.False(game.DisplayManager.LoaderScreen.IsEnabled);
            Assert.Null(game.LevelManager.SelectedScene);
        }
    }
}
