/*
 * Pager over GameManager.DataManager.GameErrors that shows one error's condition and stack trace
 * at a time. _currentErrorId is the shown index. Next and previous wrap around at both ends and do
 * nothing while the list is empty. RefreshErrorInfo redraws all four labels from the current
 * index, or blanks them with a no-errors message when the list is empty.
 */
using Assets.Scripts.UI.UiBaseControllers;
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameDialogs
{
    public class UiIngameErrorsView : UiBaseDialogView
    {
        #region Fields

        public GameObject CloseWindowButton;
        public GameObject NextErrorButton;
        public GameObject PrevErrorButton;

        public UILabel ErrorsCount;
        public UILabel CurrentError;
        public UILabel CurrentErrorType;
        public UILabel CurrentErrorDescription;

        private int _currentErrorId;

        #endregion

        #region UiIngameErrorsView Members

        protected override void OnInitialize()
        {
            UIEventListener.Get(NextErrorButton).onClick += OnNextErrorClicked;
            UIEventListener.Get(PrevErrorButton).onClick += OnPrevErrorClicked;
            UIEventListener.Get(CloseWindowButton).onClick += OnCloseClicked;

            _currentErrorId = 0;
            RefreshErrorInfo();
        }

        private void OnNextErrorClicked(GameObject go)
        {
            if (GameManager.DataManager.GameErrors.Count > 0)
            {
                // Wraps past the end: with 3 errors, index 2 becomes 3, which is reset to 0.
                _currentErrorId++;
                if (_currentErrorId >= GameManager.DataManager.GameErrors.Count)
                    _currentErrorId = 0;

                RefreshErrorInfo();
            }
        }

        private void OnPrevErrorClicked(GameObject go)
        {
            if (GameManager.DataManager.GameErrors.Count > 0)
            {
                // Wraps below zero: with 3 errors, index 0 becomes -1, which is set to 2.
                _currentErrorId--;
                if (_currentErrorId < 0)
                    _currentErrorId = GameManager.DataManager.GameErrors.Count - 1;

                RefreshErrorInfo();
            }
        }

        /// <summary>
        /// Reads the list on each call, so the count includes any errors added since the last
        /// refresh. The shown number is the index plus one, so the first error reads as 1. This
        /// assumes _currentErrorId is inside the list whenever it is non-empty.
        /// </summary>
        private void RefreshErrorInfo()
        {
            if (GameManager.DataManager.GameErrors.Count > 0)
            {
                ErrorsCount.text = $"{Localization.Get("ui-errors_count")}: {GameManager.DataManager.GameErrors.Count}";
                CurrentError.text = $"{Localization.Get("ui-current_error")}: {_currentErrorId + 1}";
                CurrentErrorType.text = GameManager.DataManager.GameErrors[_currentErrorId].Condition;
                CurrentErrorDescription.text = GameManager.DataManager.GameErrors[_currentErrorId].StackTrace;
            }
            else
            {
                ErrorsCount.text = Localization.Get("ui-no_errors");
                CurrentError.text = string.Empty;
                CurrentErrorType.text = string.Empty;
                CurrentErrorDescription.text = string.Empty;
            }
        }

        private void OnCloseClicked(GameObject go)
        {
            // Restores the earlier screen mode before the close animation.
            CurrentScreen.SwitchToPreviousScreenMode();
            AnimatedClose();
        }

        #endregion
    }
}
