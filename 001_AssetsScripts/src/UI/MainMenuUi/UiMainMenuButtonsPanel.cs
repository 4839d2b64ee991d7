/*
 * Main-menu panel that wires its buttons to game actions: starting over after a confirmation
 * dialog, loading the saved game, opening the options, shop, achievements and ratings views, and
 * quitting. It also initializes the language widget and shows the player's user name. New game and
 * continue both push settings through SendSettings before acting, and both close this panel right
 * after calling the save manager.
 */
using Assets.Scripts.UI.MainMenuUi.MainMenuDialogs;
using Assets.Scripts.UI.MainMenuUi.MainMenuOthers;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;
using System.Collections.Generic;


namespace Assets.Scripts.UI.MainMenuUi
{
    public class UiMainMenuButtonsPanel : UiBasePanelView
    {
        public UILabel PlayerIdText;
        public LanguageSelector LanguageWidget;

        public GameObject NewGameButton;
        public GameObject ContinueGameButton;
        public GameObject OptionsButton;
        public GameObject ShopButton;
        public GameObject AchievementsButton;
        public GameObject RatingsButton;
        public GameObject ExitButton;

        protected override void OnInitialize()
        {
            LanguageWidget.Initialize(GameManager);
            PlayerIdText.text = "Player Id: " + GameManager.GameServerApi.User.UserName;

            // Handlers are assigned with =, so each one replaces any delegate the button's
            // listener already had instead of stacking on it.
            UIEventListener.Get(NewGameButton).onClick = NewGameClicked;
            UIEventListener.Get(ContinueGameButton).onClick = ContinueGameClicked;
            UIEventListener.Get(OptionsButton).onClick = OptionsClicked;
            UIEventListener.Get(ShopButton).onClick = OnShopClicked;
            UIEventListener.Get(ExitButton).onClick = ExitClicked;
            UIEventListener.Get(AchievementsButton).onClick = AchievementsClicked;
            UIEventListener.Get(RatingsButton).onClick = RatingsClicked;
        }

        private void NewGameClicked(GameObject go)
        {
            GameManager.DataManager.SettingsManager.SendSettings();

            Dictionary<string, object> showParams = new Dictionary<string, object>
                    {
                        {"text", "ui-confirm_delete_progress"},
                        {"title", "ui-warning"}
                    };

            // StartNewGame runs only through the dialog's OnConfirm, so nothing changes until the
            // user confirms; the result is cast with as, so a view of another type would make the
            // subscription throw NullReferenceException.
            UiBaseDialogView confirmNewGameDialog = GameManager.DisplayManager.ShowDialogView("ConfirmDialogView", showParams);
            (confirmNewGameDialog as UiConfirmDialogView).OnConfirm += StartNewGame;
        }

        private void ContinueGameClicked(GameObject go)
        {
            GameManager.DataManager.SettingsManager.SendSettings();
            ContinueGame();
        }

        private void ContinueGame()
        {
            // Close is called only after the LoadGame call returns.
            GameManager.DataManager.SaveLoadManager.LoadGame();
            Close();
        }

        private void StartNewGame()
        {
            GameManager.DataManager.SaveLoadManager.StartIntro();
            Close();
        }

        private void OptionsClicked(GameObject go)
        {
            // "ShowMainMenuButtons" is the mode string that UiMainMenuScreenView.SetScreenMode
            // maps to showing this panel; it is handed to the options dialog, while the next lines
            // hide the panel with the matching "HideMainMenuButtons" mode.
            var showParams = new Dictionary<string, object>
                {
                    {"screen_view_mode", "ShowMainMenuButtons"}
                };

            GameManager.DisplayManager.ShowDialogView("MainMenuOptionsDialog", showParams);
            GameManager.DisplayManager.SetScreenViewMode("HideMainMenuButtons");
        }

        private void OnShopClicked(GameObject go)
        {
            GameManager.DisplayManager.ShowDialogView("IngameShopPanel", null);
        }

        private void ExitClicked(GameObject go)
        {
            // Application.Quit has no effect when running inside the Unity editor.
            Application.Quit();
        }

        private void AchievementsClicked(GameObject go)
        {
            GameManager.DataManager.SocialManager.AchievementsController.ShowUI();
        }

        private void RatingsClicked(GameObject go)
        {
            GameManager.DataManager.SocialManager.RatingsController.ShowUI();
        }
    }
}
