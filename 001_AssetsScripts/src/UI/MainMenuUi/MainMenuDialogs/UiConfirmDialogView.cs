/*
 * Confirmation variant of the warning dialog that adds a Yes button. That button runs OnConfirm
 * and then closes, while the inherited back button closes without calling OnConfirm.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.UI.MainMenuUi.MainMenuDialogs
{
    public class UiConfirmDialogView : UiWarningDialogView
    {
        public GameObject YesButton;
        public Action OnConfirm;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Assigning with = replaces any listener already on the Yes button.
            UIEventListener.Get(YesButton).onClick = YesButtonClicked;
        }

        private void YesButtonClicked(GameObject go)
        {
            if (OnConfirm != null)
            {
                OnConfirm();
            }
            AnimatedClose();
        }
    }
}
