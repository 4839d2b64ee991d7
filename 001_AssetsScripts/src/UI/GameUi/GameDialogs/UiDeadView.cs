/*
 * Death dialog offering two ways back into play: paying to respawn where the player is, or
 * reloading the last save. The respawn path charges through GameMoney. It then restores the HUD's
 * earlier screen mode, clears the dead flag, tops up stats, locks movement and plays a respawn
 * effect before closing. The load path shows the loader screen, starts loading the save and closes
 * both the current screen and this dialog.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameDialogs
{
    public class UiDeadView : UiBaseDialogView
    {
        #region Fields

        public GameObject LoadLastSaveButton;
        public GameObject RespawnNowButton;

        #endregion

        #region UiDeadView Members

        protected override void OnInitialize()
        {
            UIEventListener.Get(LoadLastSaveButton).onClick += OnLoadClicked;
            UIEventListener.Get(RespawnNowButton).onClick += OnRespawnNowClicked;
        }

        private void OnRespawnNowClicked(GameObject go)
        {
            PlayerViewController player = GameManager.LevelManager.Player;
            // PayPrice(100) decides the outcome. On false, nothing about the player changes and
            // only a not-enough-coins log line is shown.
            if (GameManager.GameMoney.PayPrice(100))
            {
                // Returns the game screen to the mode it had before this dialog.
                player.PlayerUiController.GameScreenView.SetScreenMode(player.PlayerUiController.GameScreenView.PreviousScreenMode);
                player.PlayerStatsController.IsDead = false;
                RecoverStats(player);
                // Movement is locked while the respawn effect plays. Nothing in this class unlocks
                // it again.
                player.PlayerMovementController.Locked = true;
                player.PlayerCameraFxController.ShowRespawnAnimation();
                AnimatedClose();
            }
            else
                player.PlayerUiController.ShowLogText(Localization.Get("ui-not_enough_coins"));
        }

        /// <summary>
        /// Health always gets a flat UpdateStat(50). Energy, hunger and O2 get only the gap up to a
        /// floor of 10, 50 and 50, so a stat already at or above its floor is left alone. For
        /// example, hunger 30 gives UpdateStat(20), while hunger 70 makes no call.
        /// </summary>
        private void RecoverStats(PlayerViewController player)
        {
            var stats = player.PlayerStatsController;
            stats.Health.UpdateStat(50);
            if (stats.Energy.CurrentValue < 10)
                stats.Energy.UpdateStat(10 - stats.Energy.CurrentValue);

            if (stats.Hunger.CurrentValue < 50)
                stats.Hunger.UpdateStat(50 - stats.Hunger.CurrentValue);
            
            if (stats.O2Level.CurrentValue < 50)
                stats.O2Level.UpdateStat(50 - stats.O2Level.CurrentValue);
        }

        private void OnLoadClicked(GameObject go)
        {
            GameManager.DisplayManager.LoaderScreen.Show();
            GameManager.DisplayManager.LoaderScreen.ShowPlayerId(GameManager.GameServerApi.User.UserName);

            GameManager.DataManager.SaveLoadManager.LoadGame();

            // Loading has already started, so both the screen behind the dialog and the dialog
            // itself are closed.
            CurrentScreen.AnimatedClose();
            AnimatedClose();
        }

        private void CloseWindow(GameObject go)
        {
            AnimatedClose();
        }

        #endregion
    }
}
