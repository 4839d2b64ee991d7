using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Controllers.World.Farming;
using Assets.Scripts.Models.FactoryManager;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    /// <summary>
    /// Puts items into the world. A zero position means in front of the player.
    /// </summary>
    public class UiDropPlace : MonoBehaviour
    {
        public float DropDistance = 1.5f;

        private GameManager _gameManager;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        public void CreateWorldObject(ItemHolder itemHolder, Vector3 position)
        {
            _gameManager.LevelManager.GroundPlacedItemsManager.PlaceItem(itemHolder, DropPosition(position));
        }

        /// <summary>
        /// A crafted item that stands in the world is built there, a garden bed through the farming
        /// manager as a placed one is; any other lands on the ground.
        /// </summary>
        public void CreateWorldObjectsFromRecipe(ItemBase item, Vector3 spawnPosition)
        {
            var groundPlaced = item as ItemGroundPlaced;
            if (item is ItemFarming)
            {
                FarmingManager farming = _gameManager.LevelManager.FarmingManager;
                farming.ItemPlaced(item, farming.PlaceGardenBed(DropPosition(spawnPosition), Vector3.zero, item.Names[0]).gameObject);
            }
            else if (groundPlaced != null)
            {
                _gameManager.LevelManager.WorldObjectsCreator.CreateGroundPlacementObject(groundPlaced, DropPosition(spawnPosition), Vector3.zero);
            }
            else
            {
                CreateWorldObject(ItemHolderFactory.CreateItemHolder(item, 1, 1f), spawnPosition);
            }
        }

        private Vector3 DropPosition(Vector3 position)
        {
            if (position != Vector3.zero)
            {
                return position;
            }
            Transform player = _gameManager.LevelManager.Player.CachedTransform;
            return player.position + player.forward * DropDistance;
        }
    }
}
