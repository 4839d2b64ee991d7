using UnityEngine;

namespace Assets.Scripts.Controllers.World.Spawn
{
    /// <summary>
    /// Marks a place in the scene where world items lie.
    /// </summary>
    public class WorldItemSpawnPlacer : MonoBehaviour
    {
    }
}
