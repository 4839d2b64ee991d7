/*
 * Oxygen gauge, shown only while O2 is below 100. Update polls the stat every frame, and the
 * _enabled flag makes RootObj.SetActive run only on transitions between shown and hidden.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Models.PlayerStats;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiOxygenLevelView : MonoBehaviour
    {
        public GameObject RootObj;
        public UILabel O2LevelLabel;
        public UISprite StateSprite;

        private PlayerViewController _playerViewController;
        private bool _enabled;

        public void Init(PlayerViewController playerVC)
        {
            _playerViewController = playerVC;
            _enabled = false;
            RootObj.SetActive(false);
        }

        void Update ()
        {
            // Does nothing until Init has supplied the player.
            if (_playerViewController == null)
                return;
            PlayerStatChanging o2 = _playerViewController.PlayerStatsController.O2Level;

            // The threshold is the literal 100, not MaxValue. With 75 of a max of 100, the label
            // shows "75 / 100" and the fill is 0.75.
            if ( o2.CurrentValue < 100 )
            {
                if (!_enabled)
                {
                    _enabled = true;
                    RootObj.SetActive(true);
                }
                O2LevelLabel.text = o2.CurrentValue.ToString("0") + " / " + o2.MaxValue.ToString("0");
                StateSprite.fillAmount = o2.CurrentValue / o2.MaxValue;
            } else
            {
                if ( _enabled )
                {
                    _enabled = false;
                    RootObj.SetActive(false);
                }

            }
        }
    }
}
