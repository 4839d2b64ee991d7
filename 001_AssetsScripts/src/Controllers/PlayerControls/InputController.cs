using System;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using UnityEngine;

namespace Assets.Scripts.Controllers.PlayerControls
{
    /// <summary>
    /// Reads the player's input each frame: the keyboard through KeyboardInputController, and the
    /// pointer (KeyCode.Mouse0 with Input.mousePosition). A press on the left half of the screen
    /// is the joystick: its offset in pixels from where it went down, up to 100, moves the
    /// player. A drag on the right half turns the view.
    /// </summary>
    public class InputController
    {
        private const float JoystickMaxOffset = 100f;

        private readonly PlayerViewController _player;
        private readonly KeyboardInputController _keyboardInput = new KeyboardInputController();
        private bool _pointerDown;
        private bool _pointerIsJoystick;
        private Vector2 _pointerStart;
        private Vector2 _pointerLast;

        /// <summary>
        /// Movement sensitivity comes from the settings' ControlSensivity.
        /// </summary>
        public InputController(GameManager gameManager)
        {
            _player = gameManager.LevelManager.Player;
            _player.PlayerMovementController.SensivityMult = gameManager.DataManager.SettingsManager.CurrentPreset.ControlSensivity;
            InputPlayerBinder = new InputPlayerBinder(gameManager);
        }

        public InputPlayerBinder InputPlayerBinder { get; private set; }

        /// <summary>
        /// Sends the joystick touch position in screen pixels, and null when the touch ends.
        /// </summary>
        public event Action<Vector2?> OnJoystickPositionChangedEvent;

        public void ManualUpdate(float deltaTime)
        {
            _keyboardInput.ProcessInput(InputPlayerBinder);
            ProcessPointer();
            InputPlayerBinder.ManualUpdate(deltaTime);
        }

        private void ProcessPointer()
        {
            var pointer = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            if (Input.GetKey(KeyCode.Mouse0))
            {
                if (!_pointerDown)
                {
                    _pointerDown = true;
                    _pointerIsJoystick = pointer.x < Screen.width / 2f;
                    _pointerStart = pointer;
                    _pointerLast = pointer;
                }

                if (_pointerIsJoystick)
                {
                    RaiseJoystickPositionChanged(pointer);
                    var offset = pointer - _pointerStart;
                    if (offset.sqrMagnitude > JoystickMaxOffset * JoystickMaxOffset)
                    {
                        offset = offset.normalized * JoystickMaxOffset;
                    }
                    InputPlayerBinder.LeftAccelerationChanged(offset);
                }
                else
                {
                    var drag = pointer - _pointerLast;
                    _player.PlayerMovementController.OnRotation(new Vector2(drag.x / Screen.width, drag.y / Screen.height));
                }
                _pointerLast = pointer;
            }
            else if (_pointerDown)
            {
                _pointerDown = false;
                if (_pointerIsJoystick)
                {
                    RaiseJoystickPositionChanged(null);
                    InputPlayerBinder.LeftAccelerationChanged();
                }
            }
        }

        private void RaiseJoystickPositionChanged(Vector2? position)
        {
            if (OnJoystickPositionChangedEvent != null)
            {
                OnJoystickPositionChangedEvent(position);
            }
        }
    }
}
