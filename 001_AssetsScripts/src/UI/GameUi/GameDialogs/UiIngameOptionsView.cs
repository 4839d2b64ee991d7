/*
 * In-game pause menu. Each button opens another dialog by name, runs a game action (save, car
 * respawn, player respawn, achievements, ratings), or closes the menu. Opening switches the screen
 * to "HUD_Empty"; the close button, save and car respawn paths call SwitchToPreviousScreenMode
 * before closing. Save and exit go through a ConfirmDialogView whose OnConfirm runs the action. A
 * confirmed exit sets _exit, which makes Close load the main menu instead of closing and makes
 * CloseAnimation play a fade-out ending in ExitFade.
 */
using System.Collections.Generic;
using Assets.Scripts.UI.MainMenuUi.MainMenuDialogs;
using Assets.Scripts.UI.UiBaseControllers;
using Assets.Scripts.UI.UiHelpScripts;
using Assets.Scripts.Utility;
using Assets.Scripts.Controllers;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameDialogs
{
    public class UiIngameOptionsView : UiBaseDialogView
    {
        #region Fields

        public GameObject CloseWindowButton;
        public GameObject SaveButton;
        public GameObject LoadButton;
        public GameObject ShopButton;
        public GameObject HelpButton;
        public GameObject ErrorsButton;
        public GameObject OptionsButton;
        public GameObject ExitButton;
        public GameObject RespawnButton;
        public GameObject RespawnCarButton;
        public GameObject AchievementsButton;
        public GameObject RatingsButton;
        public UiArrangeSizeOfChildrenWidgets BottomPart;
        public UIWidget ExitFade;
        /// <summary>
        /// Set only by a confirmed exit; it redirects both Close and CloseAnimation.
        /// </summary>
        private bool _exit;

        #endregion

        #region UiIngameOptionsView Members

        protected override void OnInitialize()
        {
            UIEventListener.Get(SaveButton).onClick += OnSaveClicked;
            UIEventListener.Get(LoadButton).onClick += OnLoadClicked;
            UIEventListener.Get(ShopButton).onClick += OnShopClicked;
            UIEventListener.Get(HelpButton).onClick += OnHelpClicked;
            UIEventListener.Get(ErrorsButton).onClick += OnErrorLogButtonClicked;
            UIEventListener.Get(OptionsButton).onClick += OnOptionsClicked;
            UIEventListener.Get(RespawnButton).onClick += OnRespawnClicked;
            UIEventListener.Get(RespawnCarButton).onClick += RespawnCarClicked;
            UIEventListener.Get(AchievementsButton).onClick += OnAchievementsClicked;
            UIEventListener.Get(RatingsButton).onClick += OnRatingsClicked;
            UIEventListener.Get(ExitButton).onClick += OnExitClicked;
            UIEventListener.Get(CloseWindowButton).onClick += OnCloseClicked;

            OnShowAction += OnViewWasShown;
            // Turned back on in OnViewWasShown once OnShowAction fires.
            BottomPart.enabled = false;

            CurrentScreen.SetScreenMode("HUD_Empty");
            _exit = false;
        }

        private void OnViewWasShown(UiBaseView uiBaseView)
        {
            BottomPart.enabled = true;
        }

        private void OnErrorLogButtonClicked(GameObject go)
        {
            GameManager.DisplayManager.ShowDialogView("ErrorsLogPanel", null);
            // Closes without switching the screen mode back; the errors dialog's own close does
            // that.
            Close();
        }

        private void OnSaveClicked(GameObject go)
        {
            var param = new Dictionary<string, object>
            {
                {"text", "ui-overwrite_saved_game"},
                {"title", "ui-warning"}
            };

            // If the shown view is not a UiConfirmDialogView, the as-cast gives null and no save
            // is attached.
            var window = GameManager.DisplayManager.ShowDialogView("ConfirmDialogView", param) as UiConfirmDialogView;
            if (window != null) window.OnConfirm += SaveGame;
        }

        private void SaveGame()
        {
            GameManager.DataManager.SaveLoadManager.SaveGame(false);
            CurrentScreen.SwitchToPreviousScreenMode();
            Close();
        }

        private void OnLoadClicked(GameObject go)
        {
            // Opens the load dialog without closing this menu.
            GameManager.DisplayManager.ShowDialogView("IngameLoadSaveView", null);
        }

        private void RespawnCarClicked(GameObject go)
        {
            CurrentScreen.SwitchToPreviousScreenMode();
            GameManager.LevelManager.TransportManager.RespawnCar();
            Close();
        }

        private void OnShopClicked(GameObject go)
        {
            GameManager.DisplayManager.ShowDialogView("IngameShopPanel", null);
        }

        private void OnHelpClicked(GameObject go)
        {
            GameManager.DisplayManager.ShowDialogView("GameHelpDialogView", null);
            Close();
        }

        private void OnOptionsClicked(GameObject go)
        {
            GameManager.DisplayManager.ShowDialogView("MainMenuOptionsDialog", null);
        }

        private void OnRespawnClicked(GameObject go)
        {
            // Passes CurrentScreen to the respawn controller. This view does not restore the
            // screen mode on this path.
            GameManager.LevelManager.Player.PlayerMovementController.RespawnController.Respawn(CurrentScreen);
            Close();
        }

        private void OnExitClicked(GameObject go)
        {
            var param = new Dictionary<string, object>
                        {
                            { "text", "ui-exit_to_menu_text" },
                            { "title", "ui-warning" }
                        };

            var window = GameManager.DisplayManager.ShowDialogView("ConfirmDialogView", param) as UiConfirmDialogView;
            if (window != null) window.OnConfirm += ExitToMenu;
        }

        public void OnAchievementsClicked(GameObject go)
        {
            GameManager.DataManager.SocialManager.AchievementsController.ShowUI();
        }

        private void OnRatingsClicked(GameObject go)
        {
            GameManager.DataManager.SocialManager.RatingsController.ShowUI();
        }

        private void OnCloseClicked(GameObject go)
        {
            CurrentScreen.SwitchToPreviousScreenMode();
            Close();
        }

        private void ExitToMenu()
        {
            _exit = true;
            Close();
        }

        /// <summary>
        /// With _exit set, the main menu loads and base.Close is skipped entirely.
        /// </summary>
        public override void Close()
        {
            if (_exit)
            {
                GameManager.LoadMainMenu();
                return;
            }
            base.Close();
        }

        /// <summary>
        /// The exit sequence first fades the root widget to alpha 0 in 0.15 s. It adds a scale to
        /// 0.7 and an upward move of 0.3 as parallel steps, then fades ExitFade to alpha 1 in 0.2
        /// s. onCompleteAction runs when the sequence completes.
        /// </summary>
        public override void CloseAnimation(TweenCallback onCompleteAction = null)
        {
            if (_exit)
            {
                var widget = Root.GetComponent<UIWidget>();

                var rootSeq = TweenManager.Sequence();
                TweenManager.Add(rootSeq,
                    TweenManager.To(
                        () => widget.alpha,
                        x => widget.alpha = x, 0, 0.15f));

                TweenManager.AddParallel(rootSeq, TweenManager.DoScale(widget.cachedTransform, new Vector3(0.7f, 0.7f, 0.7f), 0.1f));
                TweenManager.AddParallel(rootSeq, TweenManager.DoMove(widget.cachedTransform, Vector3.up * 0.3f, 0.2f, null, 0, Ease.InOutQuad));

                TweenManager.Add(rootSeq, TweenManager.To(() => ExitFade.alpha, x => ExitFade.alpha = x, 1f, 0.200f));

                rootSeq.OnComplete(onCompleteAction);
            }
            else
                base.CloseAnimation(onCompleteAction);
        }

        /// <summary>
        /// Empty override, so no show animation runs for this view.
        /// </summary>
        public override void ShowAnimation(TweenCallback onCompleteAction = null)
        {
        }

        #endregion
    }
}
