/*
 * Generic message dialog whose title and text come from ShowParams, either as localization keys or
 * as ready-made text. The back button runs OnWindowClosedAction and then closes.
 */
using System;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.MainMenuUi.MainMenuDialogs
{
    public class UiWarningDialogView : UiBaseDialogView
    {
        public GameObject BackButton;
        public UILabel TitleLabel;
        public UILabel WarningText;

        public Action OnWindowClosedAction;

        protected override void OnInitialize()
        {
            UIEventListener.Get(BackButton).onClick = BackButtonClicked;

            if (ShowParams != null)
            {
                if (ShowParams.ContainsKey("text"))
                {
                    // The text and title keys are passed through Localization.Get before display.
                    WarningText.text = Localization.Get(ShowParams["text"] as string);    
                }
                // Checked after text, so ready-made localizedText overrides a localized key when
                // both are given; title and localizedTitle work the same way.
                if (ShowParams.ContainsKey("localizedText"))
                {
                    WarningText.text = ShowParams["localizedText"] as string;
                }
                if (ShowParams.ContainsKey("title"))
                {
                    TitleLabel.text = Localization.Get(ShowParams["title"] as string);
                }                       
                if (ShowParams.ContainsKey("localizedTitle"))
                {
                    TitleLabel.text = ShowParams["localizedTitle"] as string;
                }
                
            }
        }

        void BackButtonClicked(GameObject go)
        {
            // The callback runs before the close animation starts.
            if (OnWindowClosedAction != null)
            {
                OnWindowClosedAction();
            }
            AnimatedClose();
        }
    }
}
