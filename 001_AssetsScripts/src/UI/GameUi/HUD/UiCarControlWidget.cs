/*
 * Driving HUD for the player's car. On init it takes the player, hides itself, wires six buttons
 * straight to the input binder's handlers, and starts the child gas widget. While the player is in
 * a car, Update refreshes the gas readout every frame. The lights button icon is white while the
 * car's headlight object is active and black otherwise, and it is resynced on every enable.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.UI.UiHelpScripts;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiCarControlWidget : UiBaseWidget
    {
        public GameObject LeftTurnButton;
        public GameObject RightTurnButton;
        public GameObject AccelButton;
        public GameObject BrakeButton;
        public GameObject LeaveCarButton;
        public GameObject CarLightsButton;
        public UiCarGasWidget CarGasLevelWidget;
        
        private PlayerViewController _playerViewController;


        protected override void OnInitialize()
        {
            _playerViewController = GameManager.LevelManager.Player;

            // The widget starts hidden. Disable runs OnWidgetDisable, not RefreshCarLightsButton,
            // so no car is needed here.
            Disable();
            // Turn and pedal buttons use onPress, which reports both press and release, so a
            // button can be held down. Leave and lights use onClick.
            UIEventListener.Get(LeftTurnButton).onPress += _playerViewController.InputController.InputPlayerBinder.LeftRotateCarClicked;
            UIEventListener.Get(RightTurnButton).onPress += _playerViewController.InputController.InputPlayerBinder.RightRotateCarClicked;
            UIEventListener.Get(AccelButton).onPress += _playerViewController.InputController.InputPlayerBinder.MoveForwardCarClicked;
            UIEventListener.Get(BrakeButton).onPress += _playerViewController.InputController.InputPlayerBinder.MoveBackCarClicked;
            UIEventListener.Get(LeaveCarButton).onClick += _playerViewController.InputController.InputPlayerBinder.LeaveCarClicked;
            UIEventListener.Get(CarLightsButton).onClick += _playerViewController.InputController.InputPlayerBinder.CarLightClicked;
            
            // The gas widget is initialized and enabled once here, and after that it is only
            // refreshed from Update.
            CarGasLevelWidget.Initialize(GameManager);
            CarGasLevelWidget.Enable();

            // The icon starts black, the same colour RefreshCarLightsButton uses for headlights
            // that are off.
            CarLightsButton.GetComponent<ButtonController>().IconSprite.color = Color.black;
        }

        private void Update()
        {
            // A non-null CarController is taken to mean the player is in a car. Without one there
            // is nothing to read gas from.
            if (_playerViewController != null && _playerViewController.WorldInteractionController.CarController != null)
            {
                CarGasLevelWidget.Refresh(_playerViewController.WorldInteractionController.CarController);
            }
        }

        public void RefreshCarLightsButton()
        {
            // With no player or no car the icon keeps its current colour.
            if (_playerViewController == null || _playerViewController.WorldInteractionController.CarController == null)
                return;

            CarLightsButton.GetComponent<ButtonController>().IconSprite.color = 
            _playerViewController.WorldInteractionController.CarController.CarHeadlightGo.activeSelf ? Color.white : Color.black;    
        }

        /// <summary>
        /// Syncs the lights icon each time the widget is shown, because the headlights may have
        /// changed while it was hidden.
        /// </summary>
        protected override void OnWidgetEnable()
        {
            RefreshCarLightsButton();
        }

        private void OnDestroy()
        {
        }
    }
}
