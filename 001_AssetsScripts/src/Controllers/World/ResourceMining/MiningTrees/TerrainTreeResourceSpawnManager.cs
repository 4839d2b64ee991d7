/*
 * Keeps one shared resource spawner on the tree nearest the player. Init loads and creates the
 * spawner from the TreeBaseResSpawner resource. Update then calls UpdateTrees first after about 5
 * seconds and then about once a second, searching the trees of the active space clusters. When the
 * nearest tree changes, the spawner is initialized again, scaled by that tree's height and moved
 * above it.
 */
using Assets.Scripts.Controllers.World.SpacePartitioning;
using UnityEngine;


namespace Assets.Scripts.Controllers.World.ResourceMining.MiningTrees
{
    public class TerrainTreeResourceSpawnManager : MonoBehaviour
    {
        private GameManager _gameManager;
        private ResourceProducer _treeResSpawner;

        private float _refreshTimer;
        /// <summary>
        /// Starts at 5, so the first search waits about 5 seconds; each search then resets it to
        /// _refreshTimer, which is 1.
        /// </summary>
        private float _refreshTimerCurrent = 5f;

        private Vector3 _defaultResSpawnerScale;
        private bool _initialized;

        private Vector3 _prevTreePosition;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;

            var spawnerPrefab = Resources.Load<GameObject>("TreeBaseResSpawner");

            _treeResSpawner = Instantiate(spawnerPrefab, Vector3.zero, Quaternion.identity).GetComponent<ResourceProducer>();
            _defaultResSpawnerScale = _treeResSpawner.transform.localScale;

            _refreshTimer = 1f;

            _prevTreePosition = Vector3.zero;

            _initialized = true;
        }


        void Update()
        {
            if(!_initialized){return;}

            if (_refreshTimerCurrent <= 0f)
            {
                UpdateTrees();
            }
            _refreshTimerCurrent -= Time.deltaTime;
        }

        private void UpdateTrees()
        {
            _refreshTimerCurrent = _refreshTimer;

            if (Terrain.activeTerrain.terrainData.treeInstanceCount == 0)
            {
                return;
            }

            // Start value for the nearest-distance search; squared, so only trees within 10000
            // units can be chosen.
            var minSqrLength = 100000000f;
            var clusters = _gameManager.LevelManager.GameSpaceManager.GetActiveClusters();

            BasicTreeData nearestTree = null;
            bool validFound = false;

            foreach (var gameSpaceCluster in clusters)
            {
                foreach (var tree in gameSpaceCluster.TreesInstances)
                {
                
                    var sqrLength = (tree.Position - _gameManager.LevelManager.Player.CachedTransform.position).sqrMagnitude;
                    if (sqrLength < minSqrLength)
                    {
                        validFound = true;
                        minSqrLength = sqrLength;
                        nearestTree = tree;
                    }
                }
            }


            // A nearest tree within 0.5 units (0.25 squared) of the last one used is treated as
            // the same tree, and nothing is redone.
            if (nearestTree != null && (nearestTree.Position - _prevTreePosition).sqrMagnitude < 0.25f)
            {
                return;
            }


            if (validFound)
            {
                if ((nearestTree.Position - _treeResSpawner.transform.position).sqrMagnitude > 1f)
                {
                    // ResourceProducer.Init draws a new set of products, so each move gives the
                    // spawner fresh resources.
                    _treeResSpawner.Init(_gameManager);
                    _treeResSpawner.transform.localScale = _defaultResSpawnerScale*nearestTree.HeightScale;
                    var spawnerPosition = nearestTree.Position;
                    // The spawner is raised by its scaled height above the tree base, e.g. a scale
                    // y of 2 places it 2 units up.
                    spawnerPosition.y += _treeResSpawner.transform.localScale.y;
                    _treeResSpawner.transform.position = spawnerPosition;

                    _prevTreePosition = nearestTree.Position;
                }
            }
        }
    }
}
