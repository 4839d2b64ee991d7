/*
 * A loot box that Init fills with its reward, one slot per reward name, and that the player
 * empties by using it. Use moves each item that fits into the player's inventory and shows it, and
 * leaves the rest in the box. Either way it flags the box inventory for refresh and tells the loot
 * point it was opened. RemoveReward clears every slot without giving anything to the player.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Controllers.World.Loot;
using Assets.Scripts.Models.FactoryManager;
using Assets.Scripts.Models.Interactive.Interfaces;
using UnityEngine;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// The box of a loot point. It is filled with its reward at Init (RewardItemNames with the
    /// matching RewardItemAmounts); using it moves what fits into the player's inventory and
    /// marks the loot point as opened.
    /// </summary>
    public class LootInventoryBox : MonoBehaviour, IBaseInteractive
    {
        public List<string> RewardItemNames = new List<string>();
        public List<int> RewardItemAmounts = new List<int>();

        private GameManager _gameManager;
        private LootPoint _lootPoint;

        public GameObject MainGameObject { get; set; }

        public int GlobalId { get; set; }

        public Inventory Inventory { get; private set; }

        public void Init(GameManager gameManager, LootPoint lootPoint)
        {
            _gameManager = gameManager;
            _lootPoint = lootPoint;
            MainGameObject = gameObject;
            Inventory = new Inventory();
            // There is one slot per name, so every reward fits; RewardItemAmounts must have at
            // least as many entries as RewardItemNames, matched by index.
            Inventory.Init(RewardItemNames.Count);
            for (int i = 0; i < RewardItemNames.Count; i++)
            {
                Inventory.Add(ItemHolderFactory.GetItem(RewardItemNames[i], RewardItemAmounts[i]));
            }
        }

        public void RemoveReward()
        {
            foreach (InventorySlot slot in Inventory.Slots)
            {
                slot.PlacedItem = null;
            }
            // The slots are cleared directly, so the refresh flag is set explicitly here.
            Inventory.ChangedAndNeedsRefresh = true;
        }

        public bool Use(PlayerViewController pvc = null)
        {
            PlayerViewController player = _gameManager.LevelManager.Player;
            foreach (InventorySlot slot in Inventory.Slots)
            {
                // An item that does not fit stays in its slot for a later use.
                if (!slot.IsEmpty && player.InventoryController.PlayerInventory.AddItem(slot.PlacedItem))
                {
                    player.PlayerUiController.ShowItemAddedText(slot.PlacedItem);
                    slot.PlacedItem = null;
                }
            }
            Inventory.ChangedAndNeedsRefresh = true;
            // The loot point is told even when nothing fit or the box was already empty.
            _lootPoint.LootBoxOpened();
            return true;
        }
    }
}
