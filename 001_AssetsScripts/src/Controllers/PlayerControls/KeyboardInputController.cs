/*
 * Reads the keyboard on each call and passes movement and button presses to an InputPlayerBinder,
 * mapping keys onto its left-stick acceleration and A, B, X, Y and use-button calls. Movement is
 * sent again on every call while a key is held. One parameterless release call follows the last
 * frame in which a movement key was held.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.PlayerControls
{
    public class KeyboardInputController
    {
        private Vector2 _moveVector = new Vector2(0.0f, 0.0f);
        /// <summary>
        /// True while movement has been sent, so the release call goes out only once, on the first
        /// call with no movement key held, and not on every idle frame.
        /// </summary>
        private bool _hasChanged;

        public void ProcessInput(InputPlayerBinder inputPlayerBinder)
        {
            // W wins over S and A wins over D. For example, with W, Shift and D held, the vector
            // sent is (20, 100).
            if (Input.GetKey(KeyCode.W))
            {
                if (Input.GetKey(KeyCode.LeftShift))
                {
                    _moveVector.y = 100f;
                }
                else
                {
                    _moveVector.y = 20f;
                }
            }
            else if (Input.GetKey(KeyCode.S))
            {
                _moveVector.y = -20f;
            }

            if (Input.GetKey(KeyCode.A))
            {
                _moveVector.x = -20f;
            }
            else if (Input.GetKey(KeyCode.D))
            {
                _moveVector.x = 20f;
            }

            if (_moveVector.sqrMagnitude > 0.0f)
            {
                _hasChanged = true;
                inputPlayerBinder.LeftAccelerationChanged(_moveVector);
            }
            else if (_hasChanged)
            {
                _hasChanged = false;
                inputPlayerBinder.LeftAccelerationChanged();
            }

            // The vector is cleared after sending so that a released key does not carry over into
            // the next call.
            _moveVector.x = 0;
            _moveVector.y = 0;

            // GetKeyDown and GetKeyUp are true only in the frame of the change, so ProcessInput
            // must run every frame to catch these presses.
            if (Input.GetKeyDown(KeyCode.E))
            {
                inputPlayerBinder.UseButtonPressed(null,true);
            }
            else if (Input.GetKeyUp(KeyCode.E))
            {
                inputPlayerBinder.UseButtonPressed();
            }

            if (Input.GetKeyDown(KeyCode.I))
            {
                inputPlayerBinder.BButtonPressed();
            }

            if (Input.GetKeyDown(KeyCode.F))
            {
                inputPlayerBinder.YButtonPressed();
            }

            if (Input.GetKeyDown(KeyCode.Space))
            {
                inputPlayerBinder.AButtonPressed();
            }

            if (Input.GetKeyDown(KeyCode.Q))
            {
                inputPlayerBinder.XButtonPressed();
            }
        }
  
    }
}
