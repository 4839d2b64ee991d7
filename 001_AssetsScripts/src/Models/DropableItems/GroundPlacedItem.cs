/*
 * An item dropped in the world that the player can pick up. Init must run first to supply the game
 * manager and the held item. Use then tries to add that item to the player's inventory and removes
 * the object from the scene only when the add succeeds.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Interactive.Interfaces;
using UnityEngine;

namespace Assets.Scripts.Models.DropableItems
{
    /// <summary>
    /// An item lying on the ground. Using it picks it up into the player's inventory, if it fits.
    /// </summary>
    public class GroundPlacedItem : MonoBehaviour, IBaseInteractive
    {
        private GameManager _gameManager;

        public GameObject MainGameObject { get; set; }

        public int GlobalId { get; set; }

        public ItemHolder ItemHolder { get; private set; }

        public void Init(GameManager gameManager, ItemHolder itemHolder)
        {
            _gameManager = gameManager;
            MainGameObject = gameObject;
            ItemHolder = itemHolder;
        }

        public bool Use(PlayerViewController pvc = null)
        {
            // The pvc argument is ignored; the player always comes from the level manager.
            PlayerViewController player = _gameManager.LevelManager.Player;
            if (!player.InventoryController.PlayerInventory.AddItem(ItemHolder))
            {
                return false;
            }
            player.PlayerUiController.ShowItemAddedText(ItemHolder);
            // Destroy runs only after a successful add, so with a full inventory the item stays on
            // the ground and Use returns false.
            Destroy(gameObject);
            return true;
        }
    }
}
