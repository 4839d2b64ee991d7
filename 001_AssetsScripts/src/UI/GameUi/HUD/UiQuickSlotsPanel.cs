using System.Collections.Generic;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.UI.GameUi.GameInventory;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    /// <summary>
    /// One button per quick slot; a click uses the slot's item and makes the slot the active one.
    /// The buttons are redrawn when the quick slots change.
    /// </summary>
    public class UiQuickSlotsPanel : UiBaseWidget
    {
        public GameObject SlotsGrid;
        public UILabel SlotPrefab;

        private readonly List<UILabel> _slots = new List<UILabel>();
        private int _activeSlot = -1;

        private Inventory QuickSlots
        {
            get { return GameManager.LevelManager.Player.InventoryController.PlayerInventory.QuickSlots; }
        }

        protected override void OnInitialize()
        {
            for (int i = 0; i < QuickSlots.Slots.Count; i++)
            {
                UILabel slot = NGUITools.AddChild(SlotsGrid, SlotPrefab.gameObject).GetComponent<UILabel>();
                UIEventListener.Get(slot.gameObject).onClick += OnSlotClicked;
                _slots.Add(slot);
            }
            Refresh();
        }

        public void Refresh()
        {
            QuickSlots.ChangedAndNeedsRefresh = false;
            for (int i = 0; i < _slots.Count; i++)
            {
                _slots[i].text = UiInventorySlotsPanel.SlotText(QuickSlots.Slots[i]);
            }
        }

        protected override void OnUpdate(float timeDelta)
        {
            if (QuickSlots.ChangedAndNeedsRefresh)
            {
                Refresh();
            }
        }

        /// <summary>
        /// True while the active slot still holds an item.
        /// </summary>
        public bool HasActiveItem()
        {
            return _activeSlot >= 0 && !QuickSlots.Slots[_activeSlot].IsEmpty;
        }

        private void OnSlotClicked(GameObject go)
        {
            int index = _slots.IndexOf(go.GetComponent<UILabel>());
            _activeSlot = index;
            GameManager.LevelManager.Player.UseItem(QuickSlots.Slots[index].IsEmpty ? null : QuickSlots.Slots[index].PlacedItem);
            Refresh();
        }
    }
}
