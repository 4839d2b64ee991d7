/*
 * An empty component; it holds no data and does nothing on its own.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World.ResourceMining.MiningTrees
{
    public class MiningTreeMarker : MonoBehaviour {}
}
