/*
 * Plain dialog that shows a caller-supplied title and subtitle and closes on its close button.
 * SetText writes the strings as given, with no localization.
 */
using Assets.Scripts.UI.UiBaseControllers;
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameDialogs
{
    public class UiNoteDialogView : UiBaseDialogView
    {
        #region Fields

        public GameObject CloseWindowButton;

        public UILabel TitleLabel;
        public UILabel SubtitleLabel;

        #endregion

        #region UiNoteDialogView Members

        protected override void OnInitialize()
        {
            UIEventListener.Get(CloseWindowButton).onClick += CloseWindow;
        }

        public void SetText(string title, string subtitle)
        {
            TitleLabel.text = title;
            SubtitleLabel.text = subtitle;
        }

        private void CloseWindow(GameObject go)
        {
            AnimatedClose();
        }

        #endregion
    }
}
