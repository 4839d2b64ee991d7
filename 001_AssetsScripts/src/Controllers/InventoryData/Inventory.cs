using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.FactoryManager;
using Assets.Scripts.Models.Items;

namespace Assets.Scripts.Controllers.InventoryData
{
    /// <summary>
    /// A fixed number of slots. Amounts of the same stackable item gather in one slot; every other
    /// holder takes a free slot of its own. Items are counted and removed by any of their names.
    /// </summary>
    public class Inventory
    {
        public event Action OnChange;

        public List<InventorySlot> Slots { get; private set; }

        public int MaxSlotsAmount { get; private set; }

        /// <summary>
        /// Set on every change; a panel that redraws the slots clears it.
        /// </summary>
        public bool ChangedAndNeedsRefresh { get; set; }

        public void Init(int slotsAmount)
        {
            MaxSlotsAmount = slotsAmount;
            Slots = new List<InventorySlot>();
            for (int i = 0; i < slotsAmount; i++)
            {
                Slots.Add(new InventorySlot());
            }
        }

        /// <summary>
        /// Hand tools, weapons and breakable items never share a slot.
        /// </summary>
        public static bool CanStack(ItemBase item)
        {
            return !item.IsBreakable && !(item is ItemHandy);
        }

        /// <summary>
        /// Returns false, changing nothing, when there is neither a stack to join nor a free slot.
        /// </summary>
        public bool Add(ItemHolder itemHolder)
        {
            InventorySlot stack = FindStack(itemHolder.Item);
            if (stack != null)
            {
                stack.PlacedItem.Amount += itemHolder.Amount;
            }
            else
            {
                InventorySlot freeSlot = FindFreeSlot();
                if (freeSlot == null)
                {
                    return false;
                }
                freeSlot.PlacedItem = itemHolder;
            }
            Changed();
            return true;
        }

        public bool CanBeAddedItem(string itemName, int amount)
        {
            return FindStack(ItemBasePool.GetItem(itemName)) != null || FindFreeSlot() != null;
        }

        public int GetAmountResourceByName(string resourceName)
        {
            int amount = 0;
            foreach (InventorySlot slot in Slots)
            {
                if (!slot.IsEmpty && slot.PlacedItem.Item.Names.Contains(resourceName))
                {
                    amount += slot.PlacedItem.Amount;
                }
            }
            return amount;
        }

        /// <summary>
        /// Takes the amount from the slots in order and empties the slots it uses up. Returns false,
        /// removing nothing, when there is less than the amount.
        /// </summary>
        public bool RemoveAmountResourceByName(string itemName, int amount)
        {
            if (GetAmountResourceByName(itemName) < amount)
            {
                return false;
            }
            int left = amount;
            foreach (InventorySlot slot in Slots)
            {
                if (left == 0)
                {
                    break;
                }
                if (!slot.IsEmpty && slot.PlacedItem.Item.Names.Contains(itemName))
                {
                    int taken = Math.Min(left, slot.PlacedItem.Amount);
                    slot.PlacedItem.Amount -= taken;
                    left -= taken;
                    if (slot.PlacedItem.Amount == 0)
                    {
                        slot.PlacedItem = null;
                    }
                }
            }
            Changed();
            return true;
        }

        /// <summary>
        /// Hands the slot's stack to add and empties the slot. When add has no room (returns
        /// false), the stack stays.
        /// </summary>
        public bool MoveSlot(InventorySlot slot, Func<ItemHolder, bool> add)
        {
            if (slot.IsEmpty || !add(slot.PlacedItem))
            {
                return false;
            }
            slot.PlacedItem = null;
            Changed();
            return true;
        }

        public int GetFreeSlotsAmount()
        {
            int amount = 0;
            foreach (InventorySlot slot in Slots)
            {
                if (slot.IsEmpty)
                {
                    amount++;
                }
            }
            return amount;
        }

        private InventorySlot FindStack(ItemBase item)
        {
            if (!CanStack(item))
            {
                return null;
            }
            foreach (InventorySlot slot in Slots)
            {
                if (!slot.IsEmpty && slot.PlacedItem.Item.Names[0] == item.Names[0])
                {
                    return slot;
                }
            }
            return null;
        }

        private InventorySlot FindFreeSlot()
        {
            foreach (InventorySlot slot in Slots)
            {
                if (slot.IsEmpty)
                {
                    return slot;
                }
            }
            return null;
        }

        private void Changed()
        {
            ChangedAndNeedsRefresh = true;
            if (OnChange != null)
            {
                OnChange();
            }
        }
    }
}
