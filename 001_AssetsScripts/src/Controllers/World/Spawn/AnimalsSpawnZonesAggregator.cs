using UnityEngine;

namespace Assets.Scripts.Controllers.World.Spawn
{
    /// <summary>
    /// Groups the animal spawn zones, its children, and starts them.
    /// </summary>
    public class AnimalsSpawnZonesAggregator : MonoBehaviour
    {
        public void Init(GameManager gameManager)
        {
            foreach (Transform child in transform)
            {
                child.GetComponent<AnimalsSpawnZone>().Init(gameManager);
            }
        }
    }
}
