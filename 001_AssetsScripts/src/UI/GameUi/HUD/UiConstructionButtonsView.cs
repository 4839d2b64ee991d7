/*
 * Buttons for construction mode. Plus, minus, rotate and grid clicks are forwarded to the player's
 * equipment controller. The grid mode flag lives here and starts true. Each grid click flips it,
 * passes the new value on, and recolours the button: red-tinted when active, blue-tinted when
 * inactive. Callers outside decide whether the plus, minus and grid buttons are visible.
 */
using Assets.Scripts.UI.UiHelpScripts;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiConstructionButtonsView : UiBaseWidget
    {
        public GameObject MinusButton;
        public GameObject PlusButton;
        public GameObject RotateItemButton;
        public GameObject GridButton;

		/// <summary>
		/// Background colours for the grid button, used in its two states.
		/// </summary>
		private Color _gridActive;
		private Color _gridInactive;
		private bool _gridMode;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            UIEventListener.Get(PlusButton).onClick += PlusButtonClicked;
            UIEventListener.Get(MinusButton).onClick += MinusButtonClicked;
            UIEventListener.Get(RotateItemButton).onClick += RotateItemButtonClicked;
            UIEventListener.Get(GridButton).onClick += GridButtonClicked;

			// This starting value is not sent to the equipment controller. It only receives the
			// grid state from clicks.
			_gridMode = true;
			// Alpha 100/255 leaves both colours about 39% opaque.
			_gridInactive = new Color (71/255.0f, 209/255.0f, 1, 100/255.0f);
			_gridActive = new Color (1, 40/255.0f, 40/255.0f, 100/255.0f);

			GridButton.GetComponent<ButtonController> ().BackgroundSprite.color = !_gridMode ? _gridInactive : _gridActive;
        }

        // show plus/minus buttons
        public void EnablePlusMinusButton()
        {
            PlusButton.SetActive(true);
            MinusButton.SetActive(true);
        }

        // hide plus/minus buttons
        public void DisalbePlusMinusButton()
        {
            PlusButton.SetActive(false);
            MinusButton.SetActive(false);
        }

        /// <summary>
        /// Only shows or hides the button. _gridMode is left as it was.
        /// </summary>
        public void SetGridState(bool isEnabled)
        {
            GridButton.SetActive(isEnabled);
        }

        // plus button clicked
        private void PlusButtonClicked(GameObject go)
        {
            GameManager.LevelManager.Player.PlayerEquipmentController.PlusClicked();
        }

        // minus button clicked
        private void MinusButtonClicked(GameObject go)
        {
            GameManager.LevelManager.Player.PlayerEquipmentController.MinusClicked();
        }

        // item rotate button cicked
        private void RotateItemButtonClicked(GameObject go)
        {
            GameManager.LevelManager.Player.PlayerEquipmentController.RotateClicked();
        }

        // grid button clicked
        private void GridButtonClicked(GameObject go)
        {
			// The flag is flipped before it is passed on, so the first click sends false.
			_gridMode = !_gridMode;
			GameManager.LevelManager.Player.PlayerEquipmentController.GridClicked(_gridMode);

			GridButton.GetComponent<ButtonController> ().BackgroundSprite.color = !_gridMode ? _gridInactive : _gridActive;
        }
    }
}
