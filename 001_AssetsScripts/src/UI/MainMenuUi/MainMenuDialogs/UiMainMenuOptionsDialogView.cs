/*
 * Options dialog with video, audio and control tabs, each a grid filled at runtime with
 * SettingsScrollBar sliders. OnInitialize builds the sliders and selects the video tab;
 * InitSettings then copies the current settings preset into slider positions. Save runs
 * WriteSettings, which converts slider positions back into preset values and sends them. Music and
 * sound sliders apply their volume to the sound manager as they move, while the other sliders take
 * effect only on Save. Sliders work in a 0 to 1 range, so quality and sensitivity are scaled on
 * the way in and out.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Models.GameSettings;
using Assets.Scripts.UI.MainMenuUi.MainMenuOthers;
using Assets.Scripts.UI.UiBaseControllers;

using UnityEngine;

namespace Assets.Scripts.UI.MainMenuUi.MainMenuDialogs
{
    public class UiMainMenuOptionsDialogView : UiBaseDialogView
    {
        public UiMenuButton VideoCatButton;
        public UiMenuButton AudioCatButton;
        public UiMenuButton ControlsCatButton;

        // Video
        public UIGrid VideoOptGrid;
        UiMenuSlider _videoQuality;
        UiMenuSlider _drawDistance;
        UiMenuSlider _grassAmount;
        UiMenuSlider _waterQuality;
        UiMenuSlider _sunShafts;

        // Audio
        public UIGrid AudioOptGrid;
        UiMenuSlider _musicVolume;
        UiMenuSlider _soundVolume;

        // Controls
        public UIGrid ControlOptGrid;
        UiMenuSlider _controlSensivity;


        public UiMenuButton SaveButton;
        public UiMenuButton BackButton;

        public Color SelectedCatTextColor;
        public Color UnselectedCatTextColor;

        
        int _videoQualityValue;     // Level of render detailing
        int _waterQualityValue;     // Level of water detailing
        int _sunShaftsValue;        // Level of sun shafts with setting raw image
        float _drawDistanceValue;   // Level of drawing distance
        float _grassAmountValue;    // Level of grass amount on terrain
        float _musicVolumeValue;    // Music volume
        float _soundVolumeValue;    // Sounds volume
        float _controlSensivityValue;   // Sensivity of control system

        /// <summary>
        /// Screen view mode passed in by the opener; empty means Back leaves the mode unchanged.
        /// </summary>
        string _sceenViewMode = string.Empty;

        protected override void OnInitialize()
        {
            // ShowParams may be null here, so it is checked before the key lookup.
            if (ShowParams != null)
            {
                if (ShowParams.ContainsKey("screen_view_mode"))
                {
                    _sceenViewMode = ShowParams["screen_view_mode"] as string;
                }
            }

            // Handlers are assigned with = rather than +=, replacing any earlier listener on these
            // buttons.
            UIEventListener.Get(VideoCatButton.gameObject).onClick = VideoCatButtonClicked;
            UIEventListener.Get(AudioCatButton.gameObject).onClick = AudioCatButtonClicked;
            UIEventListener.Get(ControlsCatButton.gameObject).onClick = ControlsCatButtonClicked;

            UIEventListener.Get(SaveButton.gameObject).onClick = SaveButtonClicked;
            UIEventListener.Get(BackButton.gameObject).onClick = BackButtonClicked;

            // Init Video Selector
            _videoQuality = GameResourcesManager.AddChildFromReference(VideoOptGrid.gameObject, "SettingsScrollBar").GetComponent<UiMenuSlider>();
            _videoQuality.MaxLevel = QualitySettings.names.Length - 2; // levels of quality + own renders + turn off fog
            // There is one more step than MaxLevel, so each slider stop is one level; e.g. with
            // six quality names MaxLevel is 4 and the five stops 0, 0.25, 0.5, 0.75 and 1 map to
            // levels 0 to 4.
            _videoQuality.ScrollBar.numberOfSteps = QualitySettings.names.Length - 1;
            _videoQuality.Title.text = Localization.Get("video_options-quality");

            _waterQuality = GameResourcesManager.AddChildFromReference(VideoOptGrid.gameObject, "SettingsScrollBar").GetComponent<UiMenuSlider>();
            _waterQuality.MaxLevel = 1; // levels of quality
            // Two stops give the values 0 and 1, matching MaxLevel 1.
            _waterQuality.ScrollBar.numberOfSteps = 2;
            _waterQuality.Title.text = Localization.Get("video_options-water_quality");

            _sunShafts = GameResourcesManager.AddChildFromReference(VideoOptGrid.gameObject, "SettingsScrollBar").GetComponent<UiMenuSlider>();
            _sunShafts.MaxLevel = 1; // levels of turned
            _sunShafts.ScrollBar.numberOfSteps = 2;
            _sunShafts.Title.text = Localization.Get("video_options-sun_shafts");

            // No step count is set here for draw distance and grass; their raw slider positions
            // are stored as they are.
            _drawDistance = GameResourcesManager.AddChildFromReference(VideoOptGrid.gameObject, "SettingsScrollBar").GetComponent<UiMenuSlider>();
            _drawDistance.Title.text = Localization.Get("video_options-draw_distance");

            _grassAmount = GameResourcesManager.AddChildFromReference(VideoOptGrid.gameObject, "SettingsScrollBar").GetComponent<UiMenuSlider>();
            _grassAmount.Title.text = Localization.Get("video_options-grass_amount");

            // Init Music Selector
            _musicVolume = GameResourcesManager.AddChildFromReference(AudioOptGrid.gameObject, "SettingsScrollBar").GetComponent<UiMenuSlider>();
            _musicVolume.Title.text = Localization.Get("audio_options-music_volume");
            // Volume is applied on every slider change, before Save is pressed.
            _musicVolume.OnSliderValueChange += (musVolume => { GameManager.SoundManager.SetCommonMusicVolume(musVolume); });

            // Init Sound Selector
            _soundVolume = GameResourcesManager.AddChildFromReference(AudioOptGrid.gameObject, "SettingsScrollBar").GetComponent<UiMenuSlider>();
            _soundVolume.Title.text = Localization.Get("audio_options-sound_volume");
            _soundVolume.OnSliderValueChange += (soundVolume => { GameManager.SoundManager.SetCommonFxVolume(soundVolume); });

            // Init Controls
            _controlSensivity = GameResourcesManager.AddChildFromReference(ControlOptGrid.gameObject, "SettingsScrollBar").GetComponent<UiMenuSlider>();
            _controlSensivity.Title.text = Localization.Get("control_options-control_sensivity");
            
            // Asks each grid to lay out the sliders just added to it.
            VideoOptGrid.repositionNow = true;
            AudioOptGrid.repositionNow = true;
            ControlOptGrid.repositionNow = true;

            // The dialog opens on the video tab.
            VideoCatButtonClicked(null);

            // Runs after every slider exists, since it writes their ScrollBar values.
            InitSettings();
        }

        void InitSettings()
        {
            SettingsManager settingsManager = GameManager.DataManager.SettingsManager;

            _videoQualityValue = settingsManager.CurrentPreset.GraphicsQuality;
            // The stored level is divided by the same names.Length - 2 factor that WriteSettings
            // multiplies by; e.g. level 3 of 4 becomes 0.75.
            _videoQuality.ScrollBar.value = ((float)_videoQualityValue) / (QualitySettings.names.Length - 2);

            _waterQualityValue = settingsManager.CurrentPreset.WaterQuality;
            _waterQuality.ScrollBar.value = _waterQualityValue;
            
            _sunShaftsValue = settingsManager.CurrentPreset.SunShafts;
            _sunShafts.ScrollBar.value = _sunShaftsValue;
            
            _drawDistanceValue = settingsManager.CurrentPreset.DrawDistance;
            _drawDistance.ScrollBar.value = _drawDistanceValue;

            _grassAmountValue = settingsManager.CurrentPreset.GrassAmount;
            _grassAmount.ScrollBar.value = _grassAmountValue;

            _musicVolumeValue = settingsManager.CurrentPreset.MusicVolume;
            _musicVolume.ScrollBar.value = _musicVolumeValue;

            _soundVolumeValue = settingsManager.CurrentPreset.SoundVolume;
            _soundVolume.ScrollBar.value = _soundVolumeValue;

            // Controls divide by const 4, because in other way sensivity must be up to 16         
            _controlSensivityValue = settingsManager.CurrentPreset.ControlSensivity / 4f;
            // e.g. a stored sensitivity of 2 becomes 0.5 on the slider.
            _controlSensivity.ScrollBar.value = _controlSensivityValue / 1f;

            // The level is read back from the slider and applied at once, so the running quality
            // matches the preset when the dialog opens; truncation turns 0.75 times 4 back into 3.
            _videoQualityValue = (int)(_videoQuality.ScrollBar.value * (QualitySettings.names.Length - 2));
            QualitySettings.SetQualityLevel(_videoQualityValue);
        }

        void WriteSettings()
        {
            _videoQualityValue = (int)(_videoQuality.ScrollBar.value * (QualitySettings.names.Length - 2));
            // The false argument turns off applyExpensiveChanges for this level switch.
            QualitySettings.SetQualityLevel(_videoQualityValue, false);

            // Grass density is applied to the active terrain right away when one exists; the value
            // is also stored in the preset below.
            if (Terrain.activeTerrain != null)
            {
                Terrain.activeTerrain.detailObjectDensity = _grassAmount.ScrollBar.value;
            }

            // The cast truncates, so only a slider position of exactly 1 gives level 1.
            _waterQualityValue = (int)_waterQuality.ScrollBar.value;
            _sunShaftsValue = (int)_sunShafts.ScrollBar.value;

            var prefs = GameManager.DataManager.SettingsManager;
            prefs.CurrentPreset.GraphicsQuality = _videoQualityValue;
            prefs.CurrentPreset.WaterQuality = _waterQualityValue;
            prefs.CurrentPreset.SunShafts = _sunShaftsValue;
            prefs.CurrentPreset.DrawDistance = _drawDistance.ScrollBar.value;
            prefs.CurrentPreset.GrassAmount = _grassAmount.ScrollBar.value;
            prefs.CurrentPreset.MusicVolume = _musicVolume.ScrollBar.value;
            prefs.CurrentPreset.SoundVolume = _soundVolume.ScrollBar.value;

            // Controls multi via const 4, because in other way sensivity must be up to 16
            prefs.CurrentPreset.ControlSensivity = _controlSensivity.ScrollBar.value * 4f;
            // Sent after every preset field has been updated, so the sent preset is complete.
            prefs.SendSettings();
        }


        /// <summary>
        /// Each tab handler shows its own grid, hides the other two and highlights its button.
        /// </summary>
        void VideoCatButtonClicked(GameObject go)
        {
            VideoOptGrid.gameObject.SetActive(true);
            AudioOptGrid.gameObject.SetActive(false);
            ControlOptGrid.gameObject.SetActive(false);

            SelectButton(VideoCatButton);
        }

        void AudioCatButtonClicked(GameObject go)
        {
            VideoOptGrid.gameObject.SetActive(false);
            AudioOptGrid.gameObject.SetActive(true);
            ControlOptGrid.gameObject.SetActive(false);

            SelectButton(AudioCatButton);
        }
        void ControlsCatButtonClicked(GameObject go)
        {
            VideoOptGrid.gameObject.SetActive(false);
            AudioOptGrid.gameObject.SetActive(false);
            ControlOptGrid.gameObject.SetActive(true);

            SelectButton(ControlsCatButton);
        }

        /// <summary>
        /// Resets all three labels before coloring the chosen one, so exactly one tab appears
        /// selected.
        /// </summary>
        void SelectButton(UiMenuButton button)
        {
            VideoCatButton.Label.color = UnselectedCatTextColor;
            AudioCatButton.Label.color = UnselectedCatTextColor;
            ControlsCatButton.Label.color = UnselectedCatTextColor;

            button.Label.color = SelectedCatTextColor;
        }

        /// <summary>
        /// The confirmation text needs a player, so outside gameplay the settings are saved with no
        /// message.
        /// </summary>
        void SaveButtonClicked(GameObject go)
        {
            WriteSettings();
            if (GameManager.LevelManager.Player != null)
            {
                GameManager.LevelManager.Player.PlayerUiController.ShowLogText(Localization.Get("ui-optins_saved"));
            }
        }

        void BackButtonClicked(GameObject go)
        {
            // Restores the view mode handed in by the opener. Back does not call WriteSettings, so
            // slider changes other than the live volumes are not written to the preset.
            if (_sceenViewMode != string.Empty)
            {
                GameManager.DisplayManager.SetScreenViewMode(_sceenViewMode);
            }

            AnimatedClose();
        }


    }
}
