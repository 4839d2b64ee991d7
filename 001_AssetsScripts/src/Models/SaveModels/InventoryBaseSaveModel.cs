/*
 * Converts an inventory to parallel per-slot lists and back. The constructor records each slot's
 * item name, amount and condition, and BuildInventoryBase rebuilds an inventory of the same size
 * from them.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.FactoryManager;

namespace Assets.Scripts.Models.SaveModels
{
    /// <summary>
    /// One inventory slot by slot: an empty slot has a null item name.
    /// </summary>
    public class InventoryBaseSaveModel
    {
        public int MaxSlotsAmount;
        public List<string> ItemNames;
        public List<int> Amounts;
        public List<float> Conditions;

        public InventoryBaseSaveModel(Inventory inventory)
        {
            MaxSlotsAmount = inventory.MaxSlotsAmount;
            ItemNames = new List<string>();
            Amounts = new List<int>();
            Conditions = new List<float>();
            foreach (InventorySlot slot in inventory.Slots)
            {
                ItemHolder holder = slot.PlacedItem;
                // An empty slot stores a null name with amount 0 and condition 0, keeping list
                // indexes equal to slot indexes; an item is saved by its first name.
                ItemNames.Add(holder != null ? holder.Item.Names[0] : null);
                Amounts.Add(holder != null ? holder.Amount : 0);
                Conditions.Add(holder != null ? holder.Condition : 0f);
            }
        }

        public Inventory BuildInventoryBase()
        {
            var inventory = new Inventory();
            inventory.Init(MaxSlotsAmount);
            // Each item is restored to its saved index, so empty slots stay empty; ItemNames must
            // not have more entries than MaxSlotsAmount.
            for (int i = 0; i < ItemNames.Count; i++)
            {
                if (ItemNames[i] != null)
                {
                    inventory.Slots[i].PlacedItem = ItemHolderFactory.GetItem(ItemNames[i], Amounts[i], Conditions[i]);
                }
            }
            return inventory;
        }
    }
}
