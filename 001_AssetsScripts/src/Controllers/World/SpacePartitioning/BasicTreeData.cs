/*
 * Holds a tree's position, height scale and instance id, as listed in
 * GameSpaceCluster.TreesInstances.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World.SpacePartitioning
{
    public class BasicTreeData
    {
        public Vector3 Position;
        /// <summary>
        /// Multiplies the spawner's default scale when TerrainTreeResourceSpawnManager places it on
        /// this tree.
        /// </summary>
        public float HeightScale;
        public int TreeInstanceId;

        public BasicTreeData(Vector3 position, float heightscale, int treeInstanceId)
        {
            Position = position;
            HeightScale = heightscale;
            TreeInstanceId = treeInstanceId;
        }
    }
}
