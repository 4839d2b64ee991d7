using UnityEngine;

namespace Assets.Scripts.Controllers.World.Spawn
{
    /// <summary>
    /// Starts the NPC spawn zones of the loaded scene.
    /// </summary>
    public class SpawnPoolController : MonoBehaviour
    {
        public void Initialize(GameManager gameManager)
        {
            foreach (var spawnZone in FindObjectsOfType<HumanNpcSpawnZone>())
            {
                spawnZone.Init(gameManager);
            }
        }
    }
}
