using Assets.Scripts.Controllers.Characters.PlayerControllers;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Base
{
    /// <summary>
    /// Keeps an object being placed on the ground below the player's carry point, turned with
    /// the player plus its own turn. In grid mode the position snaps to GridStep. The spot is
    /// refused when there is no ground below or it is a no-construction zone.
    /// </summary>
    public class GroundPlacementRuntimePlaceSelector : MonoBehaviour
    {
        private const float RayHeight = 10f;
        private const float RayLength = 30f;

        public float GridStep = 1f;

        private Transform _playerTransform;
        private Transform _carryPoint;
        private Collider[] _ownColliders;
        private float _turnAngle;
        private bool _gridMode;
        private bool _canPlace;

        /// <summary>
        /// Height of the object's pivot above its bottom.
        /// </summary>
        public float ObjectHeight { get; set; }

        public void Init(PlayerViewController player)
        {
            _playerTransform = player.CachedTransform;
            _carryPoint = player.WorldInteractionController.CarryObjectPoint;
            _ownColliders = GetComponents<Collider>();
            UpdatePlace();
        }

        public void RotateTemplate(float angleDegrees)
        {
            _turnAngle = (_turnAngle + angleDegrees) % 360f;
        }

        public void SetGridMode(bool gridMode)
        {
            _gridMode = gridMode;
        }

        public bool CanPlaceHere()
        {
            return _canPlace;
        }

        void LateUpdate()
        {
            if (_carryPoint != null)
            {
                UpdatePlace();
            }
        }

        private void UpdatePlace()
        {
            var spot = _carryPoint.position;
            if (_gridMode)
            {
                spot.x = Mathf.Round(spot.x / GridStep) * GridStep;
                spot.z = Mathf.Round(spot.z / GridStep) * GridStep;
            }

            var ownCollidersState = new bool[_ownColliders.Length];
            for (int i = 0; i < _ownColliders.Length; i++)
            {
                ownCollidersState[i] = _ownColliders[i].enabled;
                _ownColliders[i].enabled = false;
            }

            RaycastHit hit;
            var hasGround = Physics.Raycast(new Ray(spot + Vector3.up * RayHeight, Vector3.down), out hit, RayLength);

            for (int i = 0; i < _ownColliders.Length; i++)
            {
                _ownColliders[i].enabled = ownCollidersState[i];
            }

            _canPlace = hasGround && hit.collider.GetComponent<NoConstructionZoneController>() == null;
            if (hasGround)
            {
                spot.y = hit.point.y + ObjectHeight;
            }

            transform.position = spot;
            transform.rotation = Quaternion.Euler(0f, _playerTransform.rotation.eulerAngles.y + _turnAngle, 0f);
        }
    }
}
