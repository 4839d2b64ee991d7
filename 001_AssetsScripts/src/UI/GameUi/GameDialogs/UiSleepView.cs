/*
 * Sleep dialog offering save-and-exit to the main menu or a trip to the shop. It closes itself on
 * any frame where the player's energy is above 5.
 */
using Assets.Scripts.UI.UiBaseControllers;
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameDialogs
{
    public class UiSleepView : UiBaseDialogView
    {
        #region Fields

        public GameObject CloseWindowButton;
        public GameObject SaveAndExitButton;
        public GameObject OpenShopButton;

        #endregion

        #region UiSleepView Members

        protected override void OnInitialize()
        {
            UIEventListener.Get(SaveAndExitButton).onClick += SaveAndExitButtonClicked;
            UIEventListener.Get(OpenShopButton).onClick += OpenShopButtonClicked;
        }

        private void SaveAndExitButtonClicked(GameObject go)
        {
            // Saves before OnExitClicked loads the main menu.
            GameManager.DataManager.SaveLoadManager.SaveGame(false);
            AnimatedClose();
            OnExitClicked();
        }

        private void OpenShopButtonClicked(GameObject go)
        {
            GameManager.DisplayManager.ShowDialogView("IngameShopPanel", null);
        }

        private void OnExitClicked()
        {
            GameManager.LoadMainMenu();
            AnimatedClose();
        }

        /// <summary>
        /// Called by Unity each frame, so the dialog stays open only while energy is 5 or less.
        /// </summary>
        private void Update()
        {
            if (GameManager.LevelManager.Player.PlayerStatsController.Energy.CurrentValue > 5)
                AnimatedClose();
        }

        private void CloseWindow(GameObject go)
        {
            AnimatedClose();
        }

        #endregion
    }
}
