using System.Collections.Generic;
using Assets.Scripts.Controllers.MainManagers.ModelsManager;
using Assets.Scripts.Models.GameSettings;
using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers
{
    /// <summary>
    /// The player's settings and language, kept in PlayerPrefs and applied to Localization.
    /// Without saved settings the "default" preset of the GameSettingsPresets reference is used.
    /// </summary>
    public class SettingsManager
    {
        public const string DefaultPresetName = "default";

        private const string SettingsKey = "GameSettings";
        private const string LanguageKey = "Language";

        private static readonly List<string> Languages = new List<string>
        {
            "English", "Russian", "Italian", "German", "French", "Spanish", "Portuguese", "Turkish", "Polish"
        };

        public GameSettingsPreset CurrentPreset { get; private set; }

        public SettingsManager()
        {
            if (PlayerPrefs.HasKey(SettingsKey))
            {
                CurrentPreset = new GameSettingsPreset(new JSONObject(PlayerPrefs.GetString(SettingsKey)), DefaultPresetName);
            }
            else
            {
                CurrentPreset = ModelsData.GameSettingsPresets[DefaultPresetName];
            }
            Localization.language = PlayerPrefs.GetString(LanguageKey, Languages[0]);
        }

        /// <summary>
        /// Stores the current preset.
        /// </summary>
        public void SendSettings()
        {
            PlayerPrefs.SetString(SettingsKey, CurrentPreset.ToJson());
            PlayerPrefs.Save();
        }

        public string GetCurrentLanguage()
        {
            return Localization.language;
        }

        /// <summary>
        /// Moves to the next language, after the last back to the first, and stores it.
        /// </summary>
        public string SetNextLanguage()
        {
            Localization.language = Languages[(Languages.IndexOf(Localization.language) + 1) % Languages.Count];
            PlayerPrefs.SetString(LanguageKey, Localization.language);
            PlayerPrefs.Save();
            return Localization.language;
        }
    }
}
