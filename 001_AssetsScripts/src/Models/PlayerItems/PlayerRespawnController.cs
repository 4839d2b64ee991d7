/*
 * Moves the player to a respawn point, at most once per 120 seconds. The point is found by name at
 * Initialize; if it is missing, a fixed local position is used. The player is taken out of a car
 * first, and the HUD is set to simple mode. A call made too early shows the remaining wait and
 * sends the current screen back to its previous mode.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.UI.GameUi.GameDialogs;
using System;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems
{
    public class PlayerRespawnController : MonoBehaviour
    {
        /// <summary>
        /// Starts at DateTime's default value, so the first call always passes the 120-second
        /// check.
        /// </summary>
        DateTime _lastRespawnTime;
        PlayerViewController _player;
        GameObject _respawnPosition;

        public void Initialize(GameManager gameManager)
        {
            _player = gameManager.LevelManager.Player;
            _respawnPosition = GameObject.Find("RespawnPosition");
        }

        public void Respawn(UiBaseScreenView currentScreen)
        {
            var passedTime = DateTime.Now.Subtract(_lastRespawnTime);
            if (passedTime.TotalSeconds > 120)
            {
                _lastRespawnTime = DateTime.Now;
                if (_player.WorldInteractionController.CarController != null)
                {
                    _player.WorldInteractionController.ExitCar();
                }
					// The point found by name is set in world space; the fallback position is set
					// in local space.
					if (_respawnPosition != null)
					{
						_player.CachedTransform.position = _respawnPosition.transform.position;
					}
					else
					{
						_player.CachedTransform.localPosition = new Vector3(940, 16, 860);
					}
                _player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Simple");
            }
            else
            {
                // The remaining wait is rounded up, so after 90.4 seconds 29.6 remain and 30 is
                // shown.
                string time = string.Format(Localization.Get("respawn_time_info"), Mathf.CeilToInt((float)(120 - passedTime.TotalSeconds)));
                _player.PlayerUiController.ShowLogText(time);
                currentScreen.SwitchToPreviousScreenMode();
            }
        }
    }
}
