/*
 * Small in-game dialog for loading the saved game. The load button shows the loader screen with
 * the user name, starts SaveLoadManager.LoadGame and closes; the back button only closes.
 */
using Assets.Scripts.UI.MainMenuUi.MainMenuOthers;
using Assets.Scripts.UI.UiBaseControllers;
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameDialogs
{
    public class UiIngameLoadSaveView : UiBaseDialogView
    {
        #region Fields

        public UiMenuButton LoadGameButton;
        public UiMenuButton BackButton;

        #endregion

        #region UiIngameLoadSaveView Members

        protected override void OnInitialize()
        {
            // Assigning with = replaces any click handler already on these listeners instead of
            // adding another.
            UIEventListener.Get(LoadGameButton.gameObject).onClick = LoadGameButtonClicked;
            UIEventListener.Get(BackButton.gameObject).onClick = BackButtonClicked;
        }

        public void LoadGameButtonClicked(GameObject go)
        {
            GameManager.DisplayManager.LoaderScreen.Show();
            GameManager.DisplayManager.LoaderScreen.ShowPlayerId(GameManager.GameServerApi.User.UserName);
            GameManager.DataManager.SaveLoadManager.LoadGame();

            AnimatedClose();
        }

        private void BackButtonClicked(GameObject go)
        {
            AnimatedClose();
        }

        #endregion
    }
}
