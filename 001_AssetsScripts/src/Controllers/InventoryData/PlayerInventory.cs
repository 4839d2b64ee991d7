using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;

namespace Assets.Scripts.Controllers.InventoryData
{
    /// <summary>
    /// The player's bag and quick slots. New items go to the bag, and to the quick slots only when
    /// the bag is full; amounts are counted and taken across both.
    /// </summary>
    public class PlayerInventory
    {
        private const int BAG_SLOTS_AMOUNT = 20;
        private const int QUICK_SLOTS_AMOUNT = 5;

        public PlayerInventory()
        {
            BagInventory = new Inventory();
            BagInventory.Init(BAG_SLOTS_AMOUNT);
            QuickSlots = new Inventory();
            QuickSlots.Init(QUICK_SLOTS_AMOUNT);
        }

        public Inventory BagInventory { get; private set; }

        public Inventory QuickSlots { get; private set; }

        /// <summary>
        /// Returns false when the item fits in neither.
        /// </summary>
        public bool AddItem(ItemHolder itemHolder)
        {
            return BagInventory.Add(itemHolder) || QuickSlots.Add(itemHolder);
        }

        public int GetAmountResourceByName(string resourceName)
        {
            return BagInventory.GetAmountResourceByName(resourceName) + QuickSlots.GetAmountResourceByName(resourceName);
        }

        /// <summary>
        /// Takes from the bag first. Returns false, removing nothing, when there is less than the
        /// amount.
        /// </summary>
        public bool RemoveAmountResourceByName(string resourceName, int amount)
        {
            if (GetAmountResourceByName(resourceName) < amount)
            {
                return false;
            }
            int fromBag = Math.Min(amount, BagInventory.GetAmountResourceByName(resourceName));
            BagInventory.RemoveAmountResourceByName(resourceName, fromBag);
            QuickSlots.RemoveAmountResourceByName(resourceName, amount - fromBag);
            return true;
        }

        /// <summary>
        /// True when each item either joins a stack already in the bag or finds a free slot.
        /// </summary>
        public bool IsEnoughPlaceForItems(Dictionary<ItemBase, int> items)
        {
            int neededSlots = 0;
            foreach (KeyValuePair<ItemBase, int> pair in items)
            {
                if (!Inventory.CanStack(pair.Key) || BagInventory.GetAmountResourceByName(pair.Key.Names[0]) == 0)
                {
                    neededSlots++;
                }
            }
            return neededSlots <= BagInventory.GetFreeSlotsAmount() + QuickSlots.GetFreeSlotsAmount();
        }
    }
}
