using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.FactoryManager;
using UnityEngine;

namespace Assets.Scripts.Models.DropableItems
{
    /// <summary>
    /// Keeps the items lying on the ground of the current scene and saves them with it. An item
    /// that has been picked up (its object destroyed) is no longer saved.
    /// </summary>
    public class GroundPlacedItemsManager : MonoBehaviour
    {
        private readonly List<GroundPlacedItem> _items = new List<GroundPlacedItem>();
        private GameManager _gameManager;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        /// <summary>
        /// Puts the holder on the ground at the position as an object the player can pick up.
        /// </summary>
        public GroundPlacedItem PlaceItem(ItemHolder itemHolder, Vector3 position)
        {
            var itemObject = new GameObject(itemHolder.Item.Names[0]);
            itemObject.transform.parent = transform;
            itemObject.transform.position = position;
            itemObject.AddComponent<BoxCollider>();
            GroundPlacedItem item = itemObject.AddComponent<GroundPlacedItem>();
            item.Init(_gameManager, itemHolder);
            _items.Add(item);
            return item;
        }

        public List<GroundItemSaveModel> GetItemsToSerialize()
        {
            var models = new List<GroundItemSaveModel>();
            foreach (GroundPlacedItem item in _items)
            {
                if (item != null)
                {
                    models.Add(new GroundItemSaveModel
                    {
                        ItemName = item.ItemHolder.Item.Names[0],
                        Amount = item.ItemHolder.Amount,
                        Condition = item.ItemHolder.Condition,
                        Position = item.transform.position
                    });
                }
            }
            return models;
        }

        public void PlaceSavedItems(List<GroundItemSaveModel> groundItems, GameManager gameManager)
        {
            _gameManager = gameManager;
            foreach (GroundItemSaveModel model in groundItems)
            {
                PlaceItem(ItemHolderFactory.GetItem(model.ItemName, model.Amount, model.Condition), model.Position);
            }
        }
    }
}
