/*
 * Spawns, recycles and places drifting clouds over the top-down map. Init picks a random
 * horizontal wind direction by turning the parent. It then derives cloud bounds from the camera
 * controller, moves this object upwind and pre-places a pool of clouds. Update then spawns one
 * cloud every SpawnTime seconds, reusing clouds that MapCloudController has marked free before
 * creating new ones. TurnOn and TurnOff show or hide every cloud and the map camera together.
 * Clouds read WindSpeed, BoundsX, BoundsZ and this object's forward axis every frame.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Utility;
using UnityEngine;

namespace Assets.Scripts.Controllers.Map
{
    public class MapCloudsManager : MonoBehaviour, IInitializable
    {
        /// <summary>
        /// Widens the camera's X and Z bounds by this amount on each side.
        /// </summary>
        public float CloudBoundsEps = 10f;
        public float WindSpeed = 1f;
        [HideInInspector] public List<MapCloudController> Clouds = new List<MapCloudController>();
        public Camera MapCamera;
        public ControlTopDownCameraByTouch _cameraController;
        /// <summary>
        /// Seconds between spawn attempts in Update.
        /// </summary>
        public float SpawnTime = 1f;
        /// <summary>
        /// Limits new instances: because CreateCloud checks Count &lt;= PoolCount, a value of 10
        /// allows up to 11 clouds.
        /// </summary>
        public int PoolCount = 10;
        private GameManager _gameManager;
        private GameObject _cloudsRoot;
        /// <summary>
        /// Half the diagonal of the X/Z bounds, computed in GetBounds.
        /// </summary>
        private float _spawnRadius;
        private Transform _parentTransform;
        private float _spawnTimer = 0f;
        private bool _active = true;
        public float[] BoundsX { get; set; }
        public float[] BoundsZ { get; set; }
        public float[] BoundsY { get; set; }
        public Vector2 FadeOffset = new Vector2(2.51f, -1.15f);
        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            _cloudsRoot = new GameObject("CloudsRoot");
            _cloudsRoot.transform.position = Vector3.zero;
            _cloudsRoot.transform.rotation = Quaternion.identity;
            _parentTransform = transform.parent;

            // The wind direction is random each time Init runs.
            Vector2 randomDir = Random.insideUnitCircle;

            // Turning the parent also turns this child, and this object's forward axis is the
            // direction every cloud moves along.
            _parentTransform.LookAt(transform.position + new Vector3(randomDir.x, 0, randomDir.y));
            // Must run before PrepareClouds, because SetSpawnParameters reads the bounds arrays
            // and _spawnRadius. Both are set only when _cameraController is assigned.
            GetBounds();
            PrepareClouds();
            _active = true;
            MapCamera.enabled = true;
        }
        public void TurnOn()
        {
            _active = true;
            _cloudsRoot.SetActive(true);
            MapCamera.enabled = true;
        }
        /// <summary>
        /// Deactivating the root hides every cloud and stops their Update calls. The spawn timer
        /// also pauses, because Update returns early.
        /// </summary>
        public void TurnOff()
        {
            _active = false;
            MapCamera.enabled = false;
            _cloudsRoot.SetActive(false);
        }
        private void PrepareClouds()
        {
            for (int i = 0; i < PoolCount; i++)
            {
                CreateCloud(true);
            }
        }
        void Update()
        {
            if (!_active)
            {
                return;
            }
            // For example, with SpawnTime 1 and frames of 0.4 s, a cloud spawns on the third frame
            // at 1.2 s. The timer then resets to 0, dropping the extra 0.2 s.
            _spawnTimer += Time.deltaTime;
            if (_spawnTimer >= SpawnTime)
            {
                CreateCloud(false);
                _spawnTimer = 0f;
            }
        }
        private void GetBounds()
        {
            if (_cameraController != null)
            {
                BoundsX = new[]
                {
                    _cameraController.BoundsX[0] - CloudBoundsEps,
                    _cameraController.BoundsX[1] + CloudBoundsEps,
                };
                // Y is narrowed 5 units inside the camera's range instead of widened.
                BoundsY = new[]
                {
                    _cameraController.BoundsY[0] + 5f,
                    _cameraController.BoundsY[1] - 5f,
                };
                BoundsZ = new[]
                {
                    _cameraController.BoundsZ[0] - CloudBoundsEps,
                    _cameraController.BoundsZ[1] + CloudBoundsEps,
                };
                // For example, X bounds [-60, 60] and Z bounds [-40, 40] give corners 144.2 apart,
                // so the radius is about 72.1.
                _spawnRadius = 0.5f * Vector2.Distance(new Vector2(BoundsX[0], BoundsZ[0]),
                                   new Vector2(BoundsX[1], BoundsZ[1]));
                var localPos = transform.localPosition;
                // Moves this object back by the radius along its parent's forward axis, that is,
                // upwind of the map centre, so edge spawns start behind the clouds' direction of
                // travel.
                localPos.z = -_spawnRadius;
                transform.localPosition = localPos;
            }
        }
        /// <summary>
        /// A free pooled cloud is reused first. If none is free, a new one is created while under
        /// the cap. Otherwise nothing happens. The prepared flag affects only new instances, so a
        /// reused cloud is always placed as an edge spawn.
        /// </summary>
        public void CreateCloud(bool prepared)
        {
            var freeCloud = GetFreeCloudFromPool();
            if (freeCloud != null)
            {
                Debug.Log("Get from pool!");
                freeCloud.IsFree = false;
                SetSpawnParameters(freeCloud);
            }
            else
            {
                if (Clouds.Count <= PoolCount)
                {
                    // The integer Random.Range excludes its maximum, so this picks one of
                    // resources 1 to 4.
                    var cloudRes = "TopDownCloud" + Random.Range(1, 5);
                    var cloudObj = GameResourcesManager.InstantiateFromReference(cloudRes, _cloudsRoot);
                    var cloudInst = cloudObj.GetComponent<MapCloudController>();
                    cloudInst.Init(_gameManager, this);
                    SetSpawnParameters(cloudInst, prepared);
                    Clouds.Add(cloudInst);
                }
            }
        }
        /// <summary>
        /// A prepared cloud goes anywhere inside a sphere of _spawnRadius around the world origin.
        /// Any other cloud starts from this object's position and is offset along a random diagonal
        /// of its right and up axes. The result is then clamped into the bounds on each axis.
        /// </summary>
        private void SetSpawnParameters(MapCloudController cloud, bool forPrepare = false)
        {
            Vector3 pos;
            if (forPrepare)
            {
                pos = Random.insideUnitSphere * _spawnRadius;
            }
            else
            {
                // Random.Range(0, 100) returns 0 to 99, so each sign is chosen with even odds.
                var xDir = Random.Range(0, 100) < 50 ? -transform.right : transform.right;
                var yDir = Random.Range(0, 100) < 50 ? -transform.up : transform.up;
                // The diagonal has length √2, so the offset reaches up to about 1.41 ×
                // _spawnRadius before clamping.
                pos = transform.position + (xDir + yDir) * Random.Range(0, _spawnRadius);
            }
            if (pos.x <= BoundsX[0])
            {
                pos.x = BoundsX[0];
            }
            if (pos.x >= BoundsX[1])
            {
                pos.x = BoundsX[1];
            }
            if (pos.y <= BoundsY[0])
            {
                pos.y = BoundsY[0];
            }
            if (pos.y >= BoundsY[1])
            {
                pos.y = BoundsY[1];
            }
            if (pos.z <= BoundsZ[0])
            {
                pos.z = BoundsZ[0];
            }
            if (pos.z >= BoundsZ[1])
            {
                pos.z = BoundsZ[1];
            }

            cloud.transform.position = pos;
            // X scale is twice Z. For example, a size of 0.3 gives a scale of (0.6, 1, 0.3).
            var size = Random.Range(0.1f, 0.5f);
            cloud.transform.localScale = new Vector3(size * 2f, 1f, size);
        }
        /// <summary>
        /// Returns the first free cloud in list order, or null if none is free.
        /// </summary>
        private MapCloudController GetFreeCloudFromPool()
        {
            foreach (var cloud in Clouds)
            {
                if (cloud.IsFree)
                {
                    return cloud;
                }
            }
            return null;
        }
        private void OnDrawGizmos()
        {
            // _parentTransform is set only in Init, so no gizmos are drawn before that.
            if (_parentTransform != null)
            {
                Gizmos.color = Color.red;
                Gizmos.DrawWireSphere(_parentTransform.position, 2f);
                Gizmos.color = Color.green;
                Gizmos.DrawWireSphere(transform.position, 2f);
                Gizmos.DrawLine(transform.position, transform.position + transform.right * _spawnRadius);
                Gizmos.DrawLine(transform.position, transform.position + -transform.right * _spawnRadius);
            }
        }
    }
}
