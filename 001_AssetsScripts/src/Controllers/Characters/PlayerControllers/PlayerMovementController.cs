/*
 * Turns stored input into first-person motion for a CharacterController each frame. OnPlayerMove,
 * OnRotation, OnPlayerJump and SetRunMode only store values. ManualUpdate, called from
 * PlayerViewController.OnUpdate, first updates jump velocity and landing damage. It then builds a
 * velocity in _moveDirectionPlayer with the land or water routine and, unless Locked, applies the
 * rotation and the move. While a car is active, only the sky camera follows the view. Initialize
 * must run first because every step uses the components it fetches.
 */
using Assets.Scripts.Models.PlayerItems;
using Assets.Scripts.Tools.WorkWithFiles;
using Assets.Scripts.UI.UiHelpScripts;
using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    public class PlayerMovementController : MonoBehaviour
    {
        /// <summary>
        /// Rotation per unit of input is FullRotationValue times a factor that MoveSpeedMultiplier
        /// or RotationSpeedMultiplier bounds, so stronger input turns more than linearly.
        /// </summary>
        private const float RotationSpeedMultiplier = 7f;
        private const float MoveSpeedMultiplier = 10f;
        private const float FullRotationValue = 60f;
        /// <summary>
        /// Also the smallest speed that shakes the camera and plays step sounds.
        /// </summary>
        private const float BackMoveCcoefficient = 0.1f;
        /// <summary>
        /// Pitch limits in degrees for RotationY when auto-aim is not steering the camera.
        /// </summary>
        private const int MinimumY = -50;
        private const int MaximumY = 50;

        public Transform CameraPivot;

        [HideInInspector]
        public float RotationX;
        [HideInInspector]
        public float RotationY;

        private Transform _cachedTransform;
        private PlayerViewController _playerViewController;
        private GameObject _skyCamera;

        private float _stepSoundTime;
        private float _originalRotation;
        private Vector3 _manualViewVector;
        private float _jumpVelocity;

        private Vector3 _playerPosChange;
        private Vector3 _playerPosPrev;

        /// <summary>
        /// x is strafe and z is forward; OnPlayerMove maps its 2D y onto z.
        /// </summary>
        private Vector3 _moveInputVector = new Vector3(0,0,0);
        private Vector3 _moveDirectionPlayer = new Vector3(0, 0, 0);
        private Vector3 _rotationValue;

        /// <summary>
        /// Scales the land velocity in RunMode, so Speed 4 becomes 8.
        /// </summary>
        public float RunMultiplier = 2f;

        public CharacterController CharacterController { get; private set; }
        public PlayerRespawnController RespawnController { get; private set; }

        public bool Locked { get; set; }
        public bool RunMode { get; set; }
        public bool Jump { get; set; }
        public bool UnderWaterMode { get; set; }
        public bool InWaterMode { get; set; }
        public float Speed { get; set; }
        public float SensivityMult { get; set; }

        public void Initialize(GameManager gameManager)
        {
            Speed = 4f;
            SensivityMult = 0;
            RespawnController = new PlayerRespawnController();
            RespawnController.Initialize(gameManager);
            CharacterController = GetComponent<CharacterController>();
            _playerViewController = GetComponent<PlayerViewController>();
            _cachedTransform = transform;
            // The starting yaw, which RotationX is added to in SetCurrentRotation.
            _originalRotation = _cachedTransform.rotation.eulerAngles.y;
            // Must come after _playerViewController is fetched, because ResetPrevPosition reads
            // its CachedTransform.
            ResetPrevPosition();
        }

        public void ManualUpdate(float deltaTime)
        {
            UpdateVelocityJump();

            // With a car active, the character does not move; only the sky camera turns.
            if (_playerViewController.WorldInteractionController.CarController == null)
            {
                
                if (InWaterMode)
                    MoveCharacterInWater();
                else
                    MoveCharacter();

                //Можно просто вращать камеру
                if (!Locked)
                {
                    // Rotation runs before the move, so the move uses this frame's turn, but the
                    // land and water routines above used the auto-aim vector from the previous
                    // frame.
                    SetCurrentRotation();
                    ApplyMoveVector();
                }
                    
            }
            else
            {
                RotateSkyCamera();
            }
            // Clears the jump flag so that next frame's grounded check can treat a nonzero
            // velocity as a landing.
            Jump = false;
        }

        private void UpdateVelocityJump()
        {
            if (CharacterController.isGrounded)
            {
                //Приземление
                if (!Jump && Mathf.Abs(_jumpVelocity) > 0)
                {
                    // Damage only when the fall speed exceeds one second of gravity: with
                    // gravity.y -9.81 and _jumpVelocity -19.62, the damage is 2 × 30 = 60.
                    if (_jumpVelocity < Physics.gravity.y)
                    {
                        _playerViewController.MakeDamage(_jumpVelocity / Physics.gravity.y * 30);
                    }
                    _jumpVelocity = 0;
                }

                // While grounded, the airborne position tracking restarts every frame.
                ResetPrevPosition();
            }
            else if(!InWaterMode && !Locked)
            {
                // Gravity builds up only in the air, out of water and unlocked; this value is
                // added to the move's y in MoveCharacter.
                _jumpVelocity += Physics.gravity.y * Time.smoothDeltaTime;
                _playerPosChange += _playerViewController.CachedTransform.position - _playerPosPrev;
                _playerPosPrev = _playerViewController.CachedTransform.position;
            }
        }

        private void MoveCharacter()
        {
            // Running forces full forward input, and the 1 stays in _moveInputVector until
            // OnPlayerMove writes it again.
            if (RunMode)
                _moveInputVector.z = 1f;

            // Multipliers come from the raw input before Locked zeroes it.
            var multiplier = GetMultipliers(_moveInputVector);

            if (Locked)
                _moveInputVector = Vector3.zero;

            // Input 0.5 gives multiplier 0.5 and Lerp(1,10,0.5) = 5.5, so the axis becomes 2.75
            // before the sensitivity scaling and the ±1 clamp.
            var horizontalMove = _moveInputVector.x * Mathf.Lerp(1f, MoveSpeedMultiplier, multiplier.x);
            var verticalMove = _moveInputVector.z * Mathf.Lerp(1f, MoveSpeedMultiplier, multiplier.y);

            // SensivityMult is 0 after Initialize, so land movement stays zero until it is set.
            horizontalMove *= SensivityMult;
            verticalMove *= SensivityMult;

            // Backward movement is cut to a tenth.
            if (verticalMove < 0)
                verticalMove *= BackMoveCcoefficient;

            horizontalMove = GameHelper.ConstrainToPlusMinusOne(horizontalMove);
            verticalMove = GameHelper.ConstrainToPlusMinusOne(verticalMove);

            // With auto-aim on a nearby animal, the move follows the aim vector scaled by forward
            // input only, and strafing is dropped.
            if (!_playerViewController.WorldInteractionController.AutoAimMode || _playerViewController.WorldInteractionController.NearAnimal == null)
                _moveDirectionPlayer = _playerViewController.CachedTransform.TransformDirection(new Vector3(horizontalMove, 0, verticalMove));
            else
                _moveDirectionPlayer = _manualViewVector*verticalMove;

            // The horizontal direction is kept flat so vertical motion comes only from gravity and
            // jump.
            _moveDirectionPlayer.y = 0;

            if (RunMode)
                _moveDirectionPlayer *= RunMultiplier;

            _moveDirectionPlayer *= Speed;

            var realMoveDirectionPlayer = _moveDirectionPlayer;
            realMoveDirectionPlayer.y = 0;
            var moveAmount = realMoveDirectionPlayer.magnitude;
            
            // Example: full forward input in RunMode with Speed 4 gives 8, so the shake speed is
            // 2.4 and steps play every 3/8 s.
            if (moveAmount > BackMoveCcoefficient)
            {
                _playerViewController.PlayerCameraFxController.MainCameraShaking.ShakeSpeed = moveAmount * 0.3f;
                _playerViewController.PlayerCameraFxController.MainCameraShaking.Looped = true;
                _playerViewController.PlayerCameraFxController.MainCameraShaking.IsShaking = true;
                PlayMoveSounds(moveAmount);
            }
            else
            {
                _playerViewController.PlayerCameraFxController.MainCameraShaking.IsShaking = false;
            }

            // The whole gravity vector is added each frame, so a grounded character is still
            // pushed down into the ground.
            _moveDirectionPlayer += Physics.gravity;
            _moveDirectionPlayer.y += _jumpVelocity;
        }

        /// <summary>
        /// In water, only forward input counts and no gravity is added, so the player drifts along
        /// the camera direction.
        /// </summary>
        private void MoveCharacterInWater()
        {
            if (Locked)
                _moveInputVector = Vector3.zero;

            var verticalMove = _moveInputVector.z;
            if (verticalMove < 0)
            {
                verticalMove = 0;
            }

            // Uses the camera pivot's forward rather than the body's, so looking up or down steers
            // the swim.
            if (!_playerViewController.WorldInteractionController.AutoAimMode || _playerViewController.WorldInteractionController.NearAnimal == null)
                _moveDirectionPlayer = CameraPivot.transform.forward.normalized;
            else
                _moveDirectionPlayer = _manualViewVector;

            // At the surface, the direction is flattened unless it points more than 0.2 downward,
            // then normalized; underwater it keeps full 3D and the jump velocity is dropped.
            if (!UnderWaterMode)
            {
                if (_moveDirectionPlayer.y > -0.2f)
                    _moveDirectionPlayer.y = 0;

                _moveDirectionPlayer.Normalize();
            }
            else
                _jumpVelocity = 0f;

            // Speed 4 and full forward input give a speed of 2.
            _moveDirectionPlayer *= Speed * 0.5f * verticalMove;

            if (_playerViewController.PlayerCameraFxController.MainCameraShaking.IsShaking)
            {
                _playerViewController.PlayerCameraFxController.MainCameraShaking.IsShaking = false;
            }

            var moveAmount = _moveDirectionPlayer.magnitude;
            PlayMoveSounds(moveAmount);
        }

        private void ApplyMoveVector()
        {
            // Time.smoothDeltaTime turns the velocity into this frame's displacement; the vertical
            // part also counts toward PlayerWalked.
            var displacement = _moveDirectionPlayer*Time.smoothDeltaTime;
            CharacterController.Move(displacement);
            _playerViewController.PlayerStatsController.Ratings.PlayerWalked += displacement.magnitude;
            // Cleared so that a locked frame applies nothing left over.
            _moveDirectionPlayer = Vector3.zero;
        }

        private void SetCurrentRotation()
        {
            var multiplier = GetMultipliers(_rotationValue);

            // Not scaled by time: input x 0.5 gives Lerp(1,7,0.5) = 4, so 0.5 × 60 × 4 ×
            // (1+SensivityMult) = 120 degrees at sensitivity 0.
            RotationX += _rotationValue.x * FullRotationValue
                         * Mathf.Lerp(1f, RotationSpeedMultiplier, multiplier.x)
                         * (1 + SensivityMult);
            RotationY += _rotationValue.z * FullRotationValue
                         * Mathf.Lerp(1f, RotationSpeedMultiplier, multiplier.y)
                         * (1 + SensivityMult);

            // Input is used once and must be sent again each frame to keep turning.
            _rotationValue = Vector3.zero;

            _manualViewVector = Vector3.zero;

            // Auto-aim points the pivot straight at the animal plus its AutoAimYOffset and leaves
            // RotationX and RotationY untouched.
            if (_playerViewController.WorldInteractionController.AutoAimMode && _playerViewController.WorldInteractionController.NearAnimal != null)
            {
                var targetPos = _playerViewController.WorldInteractionController.NearAnimal.CachedTransform.position;
                targetPos.y += _playerViewController.WorldInteractionController.NearAnimal.AutoAimYOffset;

                _manualViewVector = targetPos - CameraPivot.transform.position;
                _manualViewVector = Vector3.Normalize(_manualViewVector);
                CameraPivot.forward = _manualViewVector;
            }
            else
            {
                RotationY = Mathf.Clamp(RotationY, MinimumY, MaximumY);
                // Each call moves 80% of the way to the target yaw on the body and pitch on the
                // pivot.
                transform.rotation = Quaternion.Slerp(transform.rotation,
                    Quaternion.Euler(0, _originalRotation + RotationX, 0), 0.8f);
                CameraPivot.localRotation = Quaternion.Slerp(CameraPivot.localRotation,
                    Quaternion.Euler(-RotationY, 0, 0), 0.8f);
            }

            RotateSkyCamera();
        }

        private void PlayMoveSounds(float moveAmount = 0)
        {
            // Below the movement threshold the step timer is frozen.
            if (moveAmount <= BackMoveCcoefficient)
                return;

            if (_stepSoundTime <= 0)
            {
                if (UnderWaterMode)
                {
                    // Underwater, no sound plays; the timer is only reset.
                    _stepSoundTime = moveAmount;
                }
                else if (InWaterMode)
                {
                    // Unity's integer Random.Range excludes the maximum, so this picks swim_1 to
                    // swim_3; the next sound waits 3/moveAmount seconds.
                    _playerViewController.GameManager.SoundManager.PlayGameFxForced("swim_" + Random.Range(1, 4), 0f, 1f, false);
                    _stepSoundTime = 3/moveAmount;
                }
                else
                {
                    // The timer resets even when airborne, so a jump does not queue a step for
                    // landing.
                    if (CharacterController.isGrounded)
                        _playerViewController.GameManager.SoundManager.PlayGameFxForced("ground_step_" + Random.Range(0, 3), 0f, 1f, false);
                    _stepSoundTime = 3 / moveAmount;
                }
            }
            else
            {
                _stepSoundTime -= Time.deltaTime;
            }
        }

        private void RotateSkyCamera()
        {
            //Вращаем камеру неба
            var controller = _playerViewController.GameManager.LevelManager.WorldController;
            if (controller != null && controller.SkyTimeChangeController != null)
            {
                // The first call where a sky controller exists only caches the camera; copying the
                // rotation starts on the next call.
                if (_skyCamera != null)
                    _skyCamera.transform.rotation = CameraPivot.transform.rotation;
                else
                    _skyCamera = controller.SkyTimeChangeController.SkyboxCamera;    
            }
        }

        /// <summary>
        /// Takes absolute x and z capped at 1: (-1.5, 0, 0.4) gives (1, 0.4).
        /// </summary>
        private Vector2 GetMultipliers(Vector3 fingerInputOriginal)
        {
            var inputChanged = new Vector2(Mathf.Abs(fingerInputOriginal.x), Mathf.Abs(fingerInputOriginal.z));
            if (inputChanged.x > 1)
                inputChanged.x = 1;
            if (inputChanged.y > 1)
                inputChanged.y = 1;

            return inputChanged;
        }

        /// <summary>
        /// Called on ground contact and from Initialize; it restarts the accumulated air
        /// displacement from the current position.
        /// </summary>
        public void ResetPrevPosition()
        {
            _playerPosChange = Vector3.zero;
            _playerPosPrev = _playerViewController.CachedTransform.position;
        }

        public void OnPlayerJump(float jumpSpeed)
        {
            Jump = true;
            // Jump keeps this frame's grounded check in UpdateVelocityJump from zeroing the
            // velocity before the character leaves the ground.
            _jumpVelocity = jumpSpeed;
        }

        public void OnPlayerMove(Vector2 direction)
        {
            _moveInputVector.x = direction.x;
            _moveInputVector.z = direction.y;
        }

        public void SetRunMode(bool runModeState)
        {
            RunMode = runModeState;
        }

        public void OnRotation(Vector2 value)
        {
            _rotationValue.x = value.x;
            _rotationValue.z = value.y;
        }

    }
}
