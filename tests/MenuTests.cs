/*
 * Drives the main menu of a fresh start. It covers option sliders that apply live and survive a
 * restart only when saved, and the language flag. It also covers the daily bonus kept in
 * PlayerPrefs and the platform achievement and ratings screens. Every test restarts through
 * TestGame.StartToMainMenu, passing true on the later starts whose checks depend on what an
 * earlier start stored.
 */
using System;
using Assets.Scripts.Controllers;
using Assets.Scripts.UI.MainMenuUi;
using Assets.Scripts.UI.MainMenuUi.MainMenuDialogs;
using Assets.Scripts.UI.MainMenuUi.MainMenuOthers;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// Shares the Engine collection with the other scene tests, so none of them run side by side.
    /// </summary>
    [Collection("Engine")]
    public class MenuTests
    {
        /// <summary>
        /// Opens the options, and visits each tab in turn to set its sliders (a slider listens once
        /// its tab has shown); null values leave them. Returns the sliders' values.
        /// </summary>
        private static float[] SetOptions(GameManager game, float[] values)
        {
            TestGame.Click(((UiMainMenuScreenView)game.DisplayManager.CurrentScreen).MenuButtonsPanel.OptionsButton);
            var dialog = Object.FindObjectOfType<UiMainMenuOptionsDialogView>();
            // Eight sliders are read in tab order: five video, two audio and one control, as the
            // indices checked in the first test show.
            var shown = new float[8];
            int i = 0;
            var tabs = new[] { dialog.VideoCatButton, dialog.AudioCatButton, dialog.ControlsCatButton };
            var grids = new[] { dialog.VideoOptGrid, dialog.AudioOptGrid, dialog.ControlOptGrid };
            for (int tab = 0; tab < tabs.Length; tab++)
            {
                TestGame.Click(tabs[tab].gameObject);
                Engine.Tick(TestGame.Frame);
                foreach (Transform child in grids[tab].transform)
                {
                    var slider = child.GetComponent<UiMenuSlider>();
                    if (values != null)
                    {
                        slider.ScrollBar.value = values[i];
                    }
                    shown[i++] = slider.ScrollBar.value;
                }
            }
            return shown;
        }

        [Fact]
        public void SettingsApplyTheVolumesLiveAndHoldOnTheNextStartOnlyWhenSaved()
        {
            GameManager game;
            TestGame.StartToMainMenu(out game);
            // Music is index 5, the first audio slider, so 0.4 must reach SoundManager at once and
            // show as 40 / 100.
            float[] values = { 0.25f, 0f, 0f, 0.8f, 0.3f, 0.4f, 0.6f, 0.75f };
            SetOptions(game, values);
            var dialog = Object.FindObjectOfType<UiMainMenuOptionsDialogView>();
            Assert.Equal(0.4f, SoundManager.Instance.MusicVolume);
            Assert.Equal("40 / 100", dialog.AudioOptGrid.transform.GetChild(0).GetComponent<UiMenuSlider>().AmountLabel.text);
            TestGame.Click(dialog.SaveButton.gameObject);
            TestGame.Click(dialog.BackButton.gameObject);
            Engine.Run(0.5f);
            // The all-ones values are set but the dialog is left by Back without Save, so the
            // restart must bring back the saved preset. Graphics quality and sensitivity are
            // stored as 1 and 3 rather than their slider positions 0.25 and 0.75.
            SetOptions(game, new[] { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f });
            TestGame.Click(Object.FindObjectOfType<UiMainMenuOptionsDialogView>().BackButton.gameObject);

            TestGame.StartToMainMenu(out game, true);
            var preset = game.DataManager.SettingsManager.CurrentPreset;
            Assert.Equal(new object[] { 1, 0, 0, 0.8f, 0.3f, 0.4f, 0.6f, 3f },
                new object[] { preset.GraphicsQuality, preset.WaterQuality, preset.SunShafts, preset.DrawDistance, preset.GrassAmount, preset.MusicVolume, preset.SoundVolume, preset.ControlSensivity });
            // Reading with null shows the sliders restored to the saved positions.
            Assert.Equal(values, SetOptions(game, null));
        }

        [Fact]
        public void TheFlagMovesToTheNextLanguageAndTheChoiceHolds()
        {
            GameManager game;
            var flag = TestGame.StartToMainMenu(out game).MenuButtonsPanel.LanguageWidget;
            Assert.Equal("Flag_UsEng", flag.FlagSprite.spriteName);

            // SendMessage calls OnClick on the flag's components. Two clicks move from the US
            // English flag to Italian, and the restart keeps that choice.
            flag.gameObject.SendMessage("OnClick");
            flag.gameObject.SendMessage("OnClick");

            Assert.Equal("Italian", Localization.language);
            Assert.Equal("Flag_Italy", flag.FlagSprite.spriteName);
            flag = TestGame.StartToMainMenu(out game, true).MenuButtonsPanel.LanguageWidget;
            Assert.Equal("Italian", Localization.language);
            Assert.Equal("Flag_Italy", flag.FlagSprite.spriteName);
        }

        [Fact]
        public void DailyBonusIsClaimedOnceADayAndTheNextDayOffersTheNext()
        {
            GameManager game;
            TestGame.StartToMainMenu(out game);
            // Until waits for the panel; on a first start only the first day's button is active.
            var panel = TestGame.Until(() => Object.FindObjectOfType<UiDailyBonusPanel>());
            Assert.True(panel.BonusPanels[0].GetBonusButton.activeSelf);
            Assert.False(panel.BonusPanels[1].GetBonusButton.activeSelf);

            // Claiming pays 10 coins and closes the panel within 2 s, and a restart on the same
            // day shows no panel.
            TestGame.Click(panel.BonusPanels[0].GetBonusButton);
            Engine.Run(2f);
            Assert.True(panel == null);
            Assert.Equal(10, game.GameMoney.GetMoneyAmount());

            TestGame.StartToMainMenu(out game, true);
            Engine.Run(1f);
            Assert.Null(Object.FindObjectOfType<UiDailyBonusPanel>());

            // Writing yesterday as the last claim date in PlayerPrefs makes the next start offer
            // day two, with day one marked taken. Claiming it raises the coins from 10 to 30.
            PlayerPrefs.SetString("LastDailyBonusDate", DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"));
            PlayerPrefs.Save();
            TestGame.StartToMainMenu(out game, true);
            panel = TestGame.Until(() => Object.FindObjectOfType<UiDailyBonusPanel>());
            Assert.True(panel.BonusPanels[0].TakedMark.activeSelf);
            TestGame.Click(panel.BonusPanels[1].GetBonusButton);
            Assert.Equal(30, game.GameMoney.GetMoneyAmount());
        }

        [Fact]
        public void DailyBonusLeftUnclaimedIsOfferedAgain()
        {
            GameManager game;
            TestGame.StartToMainMenu(out game);
            // Leaving by Exit claims nothing, so the restart offers day one again.
            TestGame.Click(TestGame.Until(() => Object.FindObjectOfType<UiDailyBonusPanel>()).ExitButton);
            Engine.Run(1f);

            Assert.Equal(0, game.GameMoney.GetMoneyAmount());
            TestGame.StartToMainMenu(out game, true);
            Assert.True(TestGame.Until(() => Object.FindObjectOfType<UiDailyBonusPanel>()).BonusPanels[0].GetBonusButton.activeSelf);
        }

        [Fact]
        public void AchievementsAndRatingsOpenThePlatformUiOrTheRatingsPanel()
        {
            GameManager game;
            var buttons = TestGame.StartToMainMenu(out game).MenuButtonsPanel;
            var platform = game.DataManager.SocialManager.Platform;

            // While authenticated, each button opens its platform UI once.
            TestGame.Click(buttons.AchievementsButton);
            TestGame.Click(buttons.RatingsButton);
            Assert.Equal(1, platform.AchievementsUiOpened);
            Assert.Equal(1, platform.RatingsUiOpened);

            // When not authenticated, Ratings opens the in-game UiRatingsPanel instead and the
            // platform count stays at 1. Exit then destroys the panel within 1 s.
            platform.Authenticated = false;
            TestGame.Click(buttons.RatingsButton);
            var panel = Object.FindObjectOfType<UiRatingsPanel>();
            Assert.NotNull(panel);
            Assert.Equal(1, platform.RatingsUiOpened);
            TestGame.Click(panel.ExitButton);
            Engine.Run(1f);
            Assert.True(panel == null);
        }
    }
}
