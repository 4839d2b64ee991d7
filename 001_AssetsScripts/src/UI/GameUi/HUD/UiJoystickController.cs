/*
 * On-screen joystick driven by the input controller's touch events. The first touch places the
 * base at the touch point and shows it. Later positions move the thumb relative to the base,
 * clamped to 100 units. A null touch or locked movement hides the joystick. Events are ignored
 * while the player is in a car. The movement controller is read here only for its Locked flag.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    //because ugui doesnt support multitouch
    public class UiJoystickController : MonoBehaviour
    {
        public Transform ThumbSpriteTransform;

        private Transform _cachedTransform;
        private GameObject _cachedGameObject;

        private PlayerMovementController _playerMovementController;
        private PlayerViewController _player;
        private float _pixelSizeAdj;
        private float _maxThumbDelta;
        private float _maxThumbDeltaSqr;

        public void Init(GameManager gameManager)
        {
            _cachedTransform = transform;
            _cachedGameObject = gameObject;
            
            _player = gameManager.LevelManager.Player;
            _playerMovementController = _player.PlayerMovementController;
            _player.InputController.OnJoystickPositionChangedEvent += OnJoystickMove;
            // Scale from screen pixels to UI units, used to convert touch positions below.
            _pixelSizeAdj = gameManager.DisplayManager.UIRoot.pixelSizeAdjustment;
            _maxThumbDelta = 100;
            _maxThumbDeltaSqr = _maxThumbDelta*_maxThumbDelta;
        }

        private void OnJoystickMove(Vector2? touchPosition)
        {
            // Returns before either the move or the hide step, so the joystick keeps its current
            // state while in a car.
            if (_player.WorldInteractionController.CarController != null)
                return;

            if (touchPosition != null && !_playerMovementController.Locked)
            {
                var pos = touchPosition.Value;
                // Converts to an offset from the screen centre in UI units. On a 1920-wide screen
                // with a scale of 1, touch x 1160 becomes 200.
                pos.x = (pos.x - Screen.width/2f)*_pixelSizeAdj;
                pos.y = (pos.y - Screen.height / 2f) * _pixelSizeAdj;
                // An inactive joystick means a new touch, so the base jumps to the touch point and
                // the thumb is centred.
                if (!_cachedGameObject.activeSelf)
                {
                    _cachedTransform.localPosition = new Vector3(pos.x, pos.y, 0);
                    ThumbSpriteTransform.localPosition = Vector3.zero;
                    _cachedGameObject.SetActive(true);
                }
                else
                {
                    // Starts from the current position so that z is kept.
                    var thumbDelta = ThumbSpriteTransform.localPosition;
                    thumbDelta.x = pos.x - _cachedTransform.localPosition.x;
                    thumbDelta.y = pos.y - _cachedTransform.localPosition.y;

                    // Comparing squared lengths avoids a square root. A delta of (120, 160) has
                    // length 200 and is scaled to (60, 80).
                    if (thumbDelta.sqrMagnitude > _maxThumbDeltaSqr)
                        thumbDelta = thumbDelta.normalized*_maxThumbDelta;

                    ThumbSpriteTransform.localPosition = thumbDelta;
                }
            }
            else _cachedGameObject.SetActive(false);
        }
    }
}
