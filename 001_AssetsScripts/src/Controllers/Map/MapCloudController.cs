/*
 * Moves one pooled map cloud. Each frame it drifts along the manager's forward axis at the
 * manager's wind speed. When it crosses the manager's X or Z bounds, it marks itself free and
 * parks at the origin. MapCloudsManager later picks it up again, clears IsFree and gives it a new
 * position. Init must run first, and the manager's bounds must already be set.
 */
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Utility;
using UnityEngine;

namespace Assets.Scripts.Controllers.Map
{
    public class MapCloudController : MonoBehaviour
    {
        public Transform Fade;
        private MapCloudsManager _cloudsManager;
        private GameManager _gameManager;
        private bool _initialized = false;
        /// <summary>
        /// Set in Init, so it is valid only after Init has run.
        /// </summary>
        [HideInInspector] public Transform CashedTransform;
        /// <summary>
        /// True means the cloud is idle and available for reuse. The manager sets it back to false
        /// when it reuses the cloud.
        /// </summary>
        public bool IsFree { get; set; }
        public void Init(GameManager gameManager, MapCloudsManager cloudsManager)
        {
            _gameManager = gameManager;
            _cloudsManager = cloudsManager;
            IsFree = false;
            _initialized = true;
            CashedTransform = transform;
        }
        void Update()
        {
            if (_initialized && !IsFree)
            {
                Move();
                if (IsOutOfBounds())
                {
                    BackToPool();
                }
            }
        }
        private void Move()
        {
            // Moves WindSpeed units per second along the manager's forward axis.
            CashedTransform.Translate(_cloudsManager.transform.forward * _cloudsManager.WindSpeed * Time.deltaTime, Space.World);
        }
        /// <summary>
        /// Only X and Z are checked, and the bounds come from the manager's arrays at the time of
        /// the call.
        /// </summary>
        private bool IsOutOfBounds()
        {
            var pos = CashedTransform.position;
            if (!pos.x.InRange(_cloudsManager.BoundsX[0], _cloudsManager.BoundsX[1], true) ||
                !pos.z.InRange(_cloudsManager.BoundsZ[0], _cloudsManager.BoundsZ[1], true))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        private void BackToPool()
        {
            IsFree = true;
            // The object stays active. It only stops moving until the manager reuses it.
            CashedTransform.position = Vector3.zero;
        }
    }
}
