/*
 * Mode buttons for inventory, craft, auto-aim, map, stats and attack. Each click goes straight to
 * an input binder handler. Clicks do not recolour anything here; the auto-aim background changes
 * only when ChangeAutoAimModeButtonState is called from outside.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.UI.UiHelpScripts;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiModeButtonsView : UiBaseWidget
    {
        public GameObject InventoryButton;
        public GameObject CraftButton;
        public GameObject AutoAimButton;
        public GameObject MapButton;
        public GameObject StatsButton;
        public GameObject AttackButton;

        private PlayerViewController _player;
        
		private Color _aimActive;
		private Color _aimInactive;


        protected override void OnInitialize()
        {
            base.OnInitialize();

            _player = GameManager.LevelManager.Player;

            UIEventListener.Get(InventoryButton).onClick += _player.InputController.InputPlayerBinder.InventoryButtonClicked;
            UIEventListener.Get(AutoAimButton).onClick += _player.InputController.InputPlayerBinder.AutoAimButtonClicked;
            UIEventListener.Get(CraftButton).onClick += _player.InputController.InputPlayerBinder.CraftButtonClicked;
            UIEventListener.Get(MapButton).onClick += _player.InputController.InputPlayerBinder.MapButtonClicked;
            UIEventListener.Get(StatsButton).onClick += _player.InputController.InputPlayerBinder.CharacterStatsButtonClicked;
            UIEventListener.Get(AttackButton).onClick += _player.InputController.InputPlayerBinder.AttackButtonClicked;

			// The same palette as the construction grid button: blue-tinted when off, red-tinted
			// when on, both at alpha 100/255.
			_aimInactive = new Color (71/255.0f, 209/255.0f, 1, 100/255.0f);
			_aimActive = new Color (1, 40/255.0f, 40/255.0f, 100/255.0f);
        }

        // change mode enabled/disabled
        public void ChangeAutoAimModeButtonState(bool newMode)
        {
			// true gives the red-tinted active colour, and false gives the blue-tinted inactive
			// one.
			AutoAimButton.GetComponent<ButtonController> ().BackgroundSprite.color = !newMode ? _aimInactive : _aimActive;
        }

    }
}
