/*
 * Component that links a scene object to a GameSpaceCluster and stores two integer cluster
 * coordinates.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World.SpacePartitioning
{
    public class ClusterLink : MonoBehaviour
    {
        public GameSpaceCluster LinkToCluster;
        public int ClusterPosX;
        public int ClusterPosZ;
    }
}
