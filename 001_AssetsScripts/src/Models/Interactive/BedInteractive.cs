using System;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.UI.GameUi.GameDialogs;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
    /// <summary>
    /// A bed. Using it opens the sleep dialog; a skip of some hours costs SKIP_ONE_HOUR_PRISE
    /// coins an hour, moves the clock on by them and rests the player at the bed's energy rate.
    /// </summary>
    public class BedInteractive : MonoBehaviour, IBaseInteractive
    {
        public const string SleepOnBedDialog = "SleepOnBedDialog";

        private PlayerViewController _player;

        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }

        public bool Use(PlayerViewController pvc = null)
        {
            _player = pvc;
            var dialog = (UiSleepOnBedView)pvc.GameManager.DisplayManager.ShowDialogView(SleepOnBedDialog);
            dialog.SkipTimeAction = SkipHours;
            return true;
        }

        private void SkipHours(int hours)
        {
            if (!_player.GameManager.GameMoney.PayPrice(hours * UiSleepOnBedView.SKIP_ONE_HOUR_PRISE))
            {
                _player.PlayerUiController.ShowLogText(Localization.Get("ui-not_enough_coins"));
                return;
            }
            var clock = _player.GameManager.LevelManager.WorldController.GameTimeController;
            var seconds = Mathf.RoundToInt(hours * clock.GetFullCycleTime() / 24f);
            clock.AddRealTimeSeconds(seconds);
            _player.PlayerStatsController.RefreshPlayerEnergy(TimeSpan.FromSeconds(seconds), true);
        }
    }
}
