using Assets.Scripts.Controllers.World.SpacePartitioning;
using UnityEngine;


namespace Assets.Scripts.Controllers.World.ResourceMining.MiningTrees
{
    /// <summary>
    /// Moves one shared ResourceProducer to the terrain tree nearest the player in the active
    /// clusters, instead of keeping one per tree.
    /// </summary>
    public class TerrainTreeResourceSpawnManager : MonoBehaviour
    {
        private GameManager _gameManager;
        private ResourceProducer _treeResSpawner;

        private float _refreshTimer;
        /// <summary>
        /// The first refresh comes after 5 s, and later ones every _refreshTimer (1 s).
        /// </summary>
        private float _refreshTimerCurrent = 5f;

        private Vector3 _defaultResSpawnerScale;
        private bool _initialized;

        private Vector3 _prevTreePosition;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;

            // Needs a "TreeBaseResSpawner" prefab in a Resources folder with a ResourceProducer
            // component.
            var prefabResPlacer = Resources.Load<GameObject>("TreeBaseResSpawner");

            _treeResSpawner = Instantiate(prefabResPlacer, Vector3.zero, Quaternion.identity).GetComponent<ResourceProducer>();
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

            // Starts at 1e8 squared distance (10000 units), so trees farther than that are never
            // chosen.
            var minLenght = 100000000f;
            var clusters = _gameManager.LevelManager.GameSpaceManager.GetActiveClusters();

            BasicTreeData res = null;
            bool validFound = false;

            foreach (var gameSpaceCluster in clusters)
            {
                foreach (var tree in gameSpaceCluster.TreesInstances)
                {
                
                    var sqrLenght = (tree.Position - _gameManager.LevelManager.Player.CachedTransform.position).sqrMagnitude;
                    if (sqrLenght < minLenght)
                    {
                        validFound = true;
                        minLenght = sqrLenght;
                        res = tree;
                    }
                }
            }


            // If the nearest tree is within 0.5 units (0.25 = 0.5²) of the last one used, the
            // spawner stays put and keeps its remaining products.
            if (res != null && (res.Position - _prevTreePosition).sqrMagnitude < 0.25f)
            {
                return;
            }


            if (validFound)
            {
                if ((res.Position - _treeResSpawner.transform.position).sqrMagnitude > 1f)
                {
                    // Init rolls new products, so each newly chosen tree starts full.
                    _treeResSpawner.Init(_gameManager);
                    _treeResSpawner.transform.localScale = _defaultResSpawnerScale*res.HeightScale;
                    var validatedPointInfo = res.Position;
                    // Raised by its scaled height. Example: default y scale 2 and HeightScale 1.5
                    // put it 3 units above the tree base.
                    validatedPointInfo.y += _treeResSpawner.transform.localScale.y;
                    _treeResSpawner.transform.position = validatedPointInfo;

                    _prevTreePosition = res.Position;
                }
            }
        }
    }
}
