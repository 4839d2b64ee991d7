/*
 * Shows an inventory as a column of labels, one per slot, and reports clicks on filled slots. Show
 * keeps the inventory and grows the label pool to its slot count. Labels beyond that count are
 * hidden, not destroyed. Refresh rewrites the texts from the kept inventory, and a click maps its
 * label back to the slot with the same index.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.UI.GameUi.HUD;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    /// <summary>
    /// One button per slot of the inventory shown; a click on a filled slot is handed on to
    /// SlotClicked. A null inventory shows no slots.
    /// </summary>
    public class UiInventorySlotsPanel : UiBaseWidget
    {
        public GameObject SlotsGrid;
        public UILabel SlotPrefab;

        public event Action<InventorySlot> SlotClicked;

        private readonly List<UILabel> _slots = new List<UILabel>();
        private Inventory _inventory;

        public void Show(Inventory inventory)
        {
            _inventory = inventory;
            int count = inventory != null ? inventory.Slots.Count : 0;
            // Labels are only ever added, so a smaller inventory after a larger one reuses the
            // pool. For example, 20 labels and then an 8-slot inventory leaves labels 8 to 19
            // hidden.
            while (_slots.Count < count)
            {
                UILabel slot = NGUITools.AddChild(SlotsGrid, SlotPrefab.gameObject).GetComponent<UILabel>();
                UIEventListener.Get(slot.gameObject).onClick += OnSlotClicked;
                _slots.Add(slot);
            }
            for (int i = 0; i < _slots.Count; i++)
            {
                _slots[i].gameObject.SetActive(i < count);
            }
            Refresh();
        }

        public void Refresh()
        {
            if (_inventory == null)
            {
                return;
            }
            // Loops over the inventory's slots, not the labels, so it relies on Show having made a
            // label for each slot.
            for (int i = 0; i < _inventory.Slots.Count; i++)
            {
                _slots[i].text = SlotText(_inventory.Slots[i]);
            }
        }

        /// <summary>
        /// The item's name and amount; empty for an empty slot.
        /// </summary>
        public static string SlotText(InventorySlot slot)
        {
            return !slot.IsEmpty ? Localization.Get(slot.PlacedItem.Item.LocalizedName) + " x" + slot.PlacedItem.Amount : string.Empty;
        }

        private void OnSlotClicked(GameObject go)
        {
            // A label's index in _slots is its slot index, because labels are created in order and
            // label i shows slot i.
            InventorySlot slot = _inventory.Slots[_slots.IndexOf(go.GetComponent<UILabel>())];
            if (!slot.IsEmpty && SlotClicked != null)
            {
                SlotClicked(slot);
            }
        }
    }
}
