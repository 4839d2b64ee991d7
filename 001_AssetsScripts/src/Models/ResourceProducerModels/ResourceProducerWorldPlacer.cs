using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.Models.ResourceProducerModels
{
    /// <summary>
    /// A place in the scene where a resource producer of ProducerType stands.
    /// </summary>
    public class ResourceProducerWorldPlacer : MonoBehaviour
    {
        public ResourceProducerType ProducerType;

        public void Place(GameManager gameManager)
        {
            gameManager.LevelManager.WorldObjectsCreator.CreateResourceSpawner(ProducerType, transform.position, transform.rotation);
        }
    }
}
