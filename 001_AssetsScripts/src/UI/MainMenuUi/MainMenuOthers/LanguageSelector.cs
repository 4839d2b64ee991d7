/*
 * Shows a flag sprite for the current game language and cycles to the next language on click.
 * OnInitialize fills the language-name-to-sprite map first and only then reads the current
 * language from SettingsManager, so the map exists before any lookup.
 */
using System.Collections.Generic;
using Assets.Scripts.UI.GameUi.HUD;


namespace Assets.Scripts.UI.MainMenuUi.MainMenuOthers
{
    public class LanguageSelector : UiBaseWidget
    {
        public UISprite FlagSprite;

        /// <summary>
        /// Keys are the exact language strings that SettingsManager returns; a language outside
        /// these nine makes the indexer throw KeyNotFoundException.
        /// </summary>
        private Dictionary<string, string> _langToFlag; 

        protected override void OnInitialize()
        {
            InitializeSprites();
            GetLanguageFromSettings();
        }

        private void GetLanguageFromSettings()
        {
            FlagSprite.spriteName = _langToFlag[GameManager.DataManager.SettingsManager.GetCurrentLanguage()];
        }

        private void OnClick()
        {
            // SetNextLanguage returns the newly selected language name, which becomes the lookup
            // key.
            string currentLanguage = GameManager.DataManager.SettingsManager.SetNextLanguage();
            FlagSprite.spriteName = _langToFlag[currentLanguage];
        }

        private void InitializeSprites()
        {
            _langToFlag = new Dictionary<string, string>();
            _langToFlag["English"] = "Flag_UsEng";
            _langToFlag["Russian"] = "Flag_Russia";
            _langToFlag["Italian"] = "Flag_Italy";
            _langToFlag["German"] = "Flag_Germany";
            _langToFlag["French"] = "Flag_France";
            _langToFlag["Spanish"] = "Flag_Spain";
            _langToFlag["Portuguese"] = "Flag_Portugal";
            _langToFlag["Turkish"] = "Flag_Turkey";
            _langToFlag["Polish"] = "Flag_Poland";
        }
    }
}
