using System.Collections.Generic;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.FactoryManager;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.MultiplayerWorld;
using Assets.Scripts.Models.ResourceProducerModels;
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    /// <summary>
    /// Makes and removes the objects that appear in the world while playing: objects the player
    /// places from items, and resource producers.
    /// </summary>
    public class WorldObjectsCreator : MonoBehaviour
    {
        private GameManager _gameManager;
        private readonly List<ResourceProducer> _resourceSpawners = new List<ResourceProducer>();

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        /// <summary>
        /// Makes the item's prefab at the pose and starts it; a usable object is registered with a
        /// new global id.
        /// </summary>
        public void CreateGroundPlacementObject(ItemGroundPlaced item, Vector3 position, Vector3 eulerAngles)
        {
            var placedGo = GameResourcesManager.InstantiateFromReference(item.Prefab);
            placedGo.transform.position = position;
            placedGo.transform.rotation = Quaternion.Euler(eulerAngles);

            foreach (var initializable in placedGo.GetComponents<IInitializable>())
            {
                initializable.Init(_gameManager);
            }

            var interactive = placedGo.GetComponent<IBaseInteractive>();
            if (interactive != null)
            {
                WorldObjectsPool.AddGroundPlacedItem(interactive, -1);
            }
        }

        /// <summary>
        /// Takes a placed object out of the world.
        /// </summary>
        public void RemoveGroundPlacementObject(IBaseInteractive placedObject)
        {
            WorldObjectsPool.RemoveGroundPlacedItem(placedObject);
            Destroy(placedObject.MainGameObject);
        }

        /// <summary>
        /// Makes the default prefab of the producer type's template at the pose and starts it.
        /// </summary>
        public ResourceProducer CreateResourceSpawner(ResourceProducerType producerType, Vector3 position, Quaternion rotation)
        {
            var producerGo = GameResourcesManager.InstantiateFromReference(ResourceProducerTemplatesPool.GetTemplate(producerType).DefaultPrefab);
            producerGo.transform.position = position;
            producerGo.transform.rotation = rotation;
            var producer = producerGo.GetComponent<ResourceProducer>();
            producer.Init(_gameManager);
            _resourceSpawners.Add(producer);
            return producer;
        }

        public void RemoveResourceSpawner(ResourceProducer producer)
        {
            _resourceSpawners.Remove(producer);
        }
    }
}
