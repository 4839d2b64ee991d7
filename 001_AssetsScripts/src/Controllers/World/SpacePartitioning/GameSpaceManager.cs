/*
 * Initialize finds the scene's trees, resource placers, item placers and animal zones once, and
 * files each into the cluster of the grid cell under it. Clusters are created only for cells that
 * hold something. ManualUpdate works out again which clusters are near the player and then updates
 * only those. GetActiveClusters returns the same live list, which is emptied and refilled on every
 * refresh.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.World.ResourceMining.MiningTrees;
using Assets.Scripts.Controllers.World.Spawn;
using Assets.Scripts.Models.ResourceProducerModels;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.SpacePartitioning
{
    /// <summary>
    /// Cuts the world into square clusters of ClusterSize and files the scene's trees (objects
    /// with a MiningTreeMarker), resource places, item places and animal zones into them. The
    /// clusters whose centre lies within ActiveDistance of the player are active.
    /// </summary>
    public class GameSpaceManager : MonoBehaviour
    {
        public float ClusterSize = 100f;
        public float ActiveDistance = 150f;

        /// <summary>
        /// The key is the cell index, stored as a Vector2 of floored floats.
        /// </summary>
        private readonly Dictionary<Vector2, GameSpaceCluster> _clusters = new Dictionary<Vector2, GameSpaceCluster>();
        private readonly List<GameSpaceCluster> _activeClusters = new List<GameSpaceCluster>();
        private GameManager _gameManager;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;

            var trees = FindObjectsOfType<MiningTreeMarker>();
            for (int i = 0; i < trees.Length; i++)
            {
                var treeTransform = trees[i].transform;
                // A tree is stored with its position, its vertical scale and its index in the
                // order FindObjectsOfType returned.
                GetCluster(treeTransform.position).AddTree(new BasicTreeData(treeTransform.position, treeTransform.localScale.y, i));
            }
            foreach (var mineSource in FindObjectsOfType<ResourceProducerWorldPlacer>())
            {
                GetCluster(mineSource.transform.position).AddMineSources(mineSource);
            }
            foreach (var itemPlacer in FindObjectsOfType<WorldItemSpawnPlacer>())
            {
                GetCluster(itemPlacer.transform.position).AddItemPlacer(itemPlacer);
            }
            foreach (var animalZone in FindObjectsOfType<AnimalsSpawnZone>())
            {
                GetCluster(animalZone.transform.position).AddAnimalSpawnZone(animalZone);
            }

            // The first refresh already reads the player, so LevelManager.Player must exist before
            // Initialize is called.
            RefreshActiveClusters();
        }

        public void ManualUpdate(float deltaTime)
        {
            RefreshActiveClusters();
            foreach (var cluster in _activeClusters)
            {
                cluster.ManualUpdate(deltaTime);
            }
        }

        public List<GameSpaceCluster> GetActiveClusters()
        {
            return _activeClusters;
        }

        private GameSpaceCluster GetCluster(Vector3 position)
        {
            // Flooring keeps negative positions in the right cell: with a size of 100, (250, 0,
            // -30) falls in cell (2, -1).
            var cell = new Vector2(Mathf.Floor(position.x / ClusterSize), Mathf.Floor(position.z / ClusterSize));
            GameSpaceCluster cluster;
            if (!_clusters.TryGetValue(cell, out cluster))
            {
                // The cluster's centre is the middle of its cell: cell (2, -1) with a size of 100
                // gives (250, -50).
                cluster = new GameSpaceCluster
                {
                    PosX = (cell.x + 0.5f) * ClusterSize,
                    PosZ = (cell.y + 0.5f) * ClusterSize,
                    Size = ClusterSize
                };
                _clusters[cell] = cluster;
            }
            return cluster;
        }

        private void RefreshActiveClusters()
        {
            var playerPosition = _gameManager.LevelManager.Player.CachedTransform.position;
            // The list is refilled in place, so anyone holding it from GetActiveClusters sees the
            // new set.
            _activeClusters.Clear();
            foreach (var cluster in _clusters.Values)
            {
                var toCentre = new Vector2(cluster.PosX - playerPosition.x, cluster.PosZ - playerPosition.z);
                // Distance is measured on XZ only and compared in squared form: with the player at
                // the origin, a centre at (50, 50), about 70.7 away, is active, while (150, 150),
                // about 212 away, is not.
                cluster.IsActive = toCentre.sqrMagnitude <= ActiveDistance * ActiveDistance;
                if (cluster.IsActive)
                {
                    _activeClusters.Add(cluster);
                }
            }
        }
    }
}
