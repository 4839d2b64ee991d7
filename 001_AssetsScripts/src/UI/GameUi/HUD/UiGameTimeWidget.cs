/*
 * Shows date, time and temperature from the game time controller. It refreshes every frame while
 * Root is active in the hierarchy.
 */
using Assets.Scripts.Controllers.World;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiGameTimeWidget : UiBaseWidget
    {
        public UILabel DateLabel;
        public UILabel TimeLabel;
        public UILabel TemperatureLabel;

        private GameTimeController _gameTime;

        private void Update()
        {
            if (Root.activeInHierarchy)
                Refresh();
        }

        public void Refresh()
        {
            // The controller is fetched lazily. The call that finds it only caches it, and the
            // labels fill from the next call.
            if (_gameTime != null && _gameTime.MonthName != null)
            {
                DateLabel.text = _gameTime.MonthDay + " " + Localization.Get(_gameTime.MonthName);
                // Minutes are zero-padded and hours are not, so 7 hours 5 minutes shows "7 : 05".
                TimeLabel.text = _gameTime.Hours + " : " + (_gameTime.Minutes >= 10 ? string.Empty : "0") + _gameTime.Minutes;
                TemperatureLabel.text = _gameTime.CurrentTemp + " c";
            }
            else if (GameManager.LevelManager != null && GameManager.LevelManager.WorldController != null )
            {
                _gameTime = GameManager.LevelManager.WorldController.GameTimeController;
            }
           
        }
    }
}
