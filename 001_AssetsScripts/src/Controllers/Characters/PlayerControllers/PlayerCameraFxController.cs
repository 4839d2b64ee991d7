using Assets.Scripts.Controllers.World;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    /// <summary>
    /// The player's camera and its effects: the walking bob on the camera pivot, the hit jolt on
    /// the camera, the fall on death and the rise on respawn.
    /// </summary>
    public class PlayerCameraFxController
    {
        private const float DeathAnimationTime = 1.5f;
        private const float RespawnAnimationTime = 1.5f;
        private const float DeathRollAngle = 80f;
        private const float DeathPitchAngle = -20f;

        private readonly GameManager _gameManager;
        private readonly PlayerViewController _player;
        private readonly Quaternion _cameraRestRotation;
        private float _deathShare;

        public Camera PlayerCamera { get; private set; }
        public CameraShaking CameraShaking { get; private set; }
        public CameraShaking MainCameraShaking { get; private set; }

        /// <summary>
        /// The player's Camera must sit below its movement controller's CameraPivot.
        /// </summary>
        public PlayerCameraFxController(GameManager gameManager)
        {
            _gameManager = gameManager;
            _player = gameManager.LevelManager.Player;
            PlayerCamera = _player.GetComponentInChildren<Camera>();
            _cameraRestRotation = PlayerCamera.transform.localRotation;
            MainCameraShaking = _player.PlayerMovementController.CameraPivot.gameObject.AddComponent<CameraShaking>();
            CameraShaking = PlayerCamera.gameObject.AddComponent<CameraShaking>();
        }

        /// <summary>
        /// The head's image effect is on above the lowest graphics quality.
        /// </summary>
        public void InitializeScreenEffectsController()
        {
            var head = _player.GetComponentInChildren<PlayerHeadObject>();
            head.EnhanceImageEffect.enabled = _gameManager.DataManager.SettingsManager.CurrentPreset.GraphicsQuality > 0;
        }

        public void ShowDeathAnimation()
        {
            DOTween.To(() => _deathShare, SetDeathShare, 1f, DeathAnimationTime);
        }

        /// <summary>
        /// Movement, locked by the death, is unlocked once the camera is back up.
        /// </summary>
        public void ShowRespawnAnimation()
        {
            DOTween.To(() => _deathShare, SetDeathShare, 0f, RespawnAnimationTime)
                .OnComplete(() => _player.PlayerMovementController.Locked = false);
        }

        private void SetDeathShare(float share)
        {
            _deathShare = share;
            PlayerCamera.transform.localRotation = _cameraRestRotation * Quaternion.Euler(DeathPitchAngle * share, 0f, DeathRollAngle * share);
        }
    }
}
