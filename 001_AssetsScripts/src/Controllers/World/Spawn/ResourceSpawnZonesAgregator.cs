using Assets.Scripts.Models.ResourceProducerModels;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Spawn
{
    /// <summary>
    /// Groups the resource producer places, its children, and puts a producer on each.
    /// </summary>
    public class ResourceSpawnZonesAgregator : MonoBehaviour
    {
        public void Init(GameManager gameManager)
        {
            foreach (Transform child in transform)
            {
                child.GetComponent<ResourceProducerWorldPlacer>().Place(gameManager);
            }
        }
    }
}
