/*
 * Ratings dialog with no logic of its own beyond closing: the exit button only starts the base
 * dialog's animated close.
 */
using Assets.Scripts.UI.UiBaseControllers;

using UnityEngine;

namespace Assets.Scripts.UI.MainMenuUi.MainMenuDialogs
{
    public class UiRatingsPanel : UiBaseDialogView
    {
        public GameObject ExitButton;

        protected override void OnInitialize()
        {
            UIEventListener.Get(ExitButton).onClick = ExitButtonClicked;
        }

        void ExitButtonClicked(GameObject go)
        {
            AnimatedClose();
        }
    }
}
