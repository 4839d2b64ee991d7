/*
 * Drives the player's inventory panel: the bag and quick slot panels, equipment, and at most one
 * station panel. OnInitialize wires the click handlers and registers every station panel hidden,
 * keyed by its type name. ShowWithParams swaps the current station panel. OnUpdate refreshes both
 * slot panels on each call and forwards the update to the current station. Whether
 * _currentConvertPanel is set decides where a bag click sends its stack, and closing clears it.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.UI.GameUi.Farming;
using Assets.Scripts.UI.GameUi.GameInventory;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi
{
    /// <summary>
    /// The player's panel: bag and equipment, and beside them the panel of the station in use.
    /// Station panels are found by their class name. A click on a bag slot moves its stack into the
    /// open station, or without one into the quick slots; a click on a quick slot moves it back.
    /// </summary>
    public class UiPlayerPanelView : UiBasePanelView
    {
        public UiInventorySlotsPanel BagInventorySlotsPanel;
        public UiInventorySlotsPanel QuickSlotsPanel;
        public UiEquipmentPanel EquipmentPanel;
        public FireplacePanel FireplacePanel;
        public FurnacePanel FurnacePanel;
        public OvenPanel OvenPanel;
        public ElectricOvenPanel ElectricOvenPanel;
        public RepairbenchPanel RepairbenchPanel;
        public GardenBedPanel GardenBedPanel;
        public GameObject CloseButton;

        private Dictionary<string, UiItemConvertPanel> _convertPanels;
        private UiItemConvertPanel _currentConvertPanel;

        private PlayerInventory Inventory
        {
            get { return GameManager.LevelManager.Player.InventoryController.PlayerInventory; }
        }

        protected override void OnInitialize()
        {
            BagInventorySlotsPanel.Initialize(GameManager);
            QuickSlotsPanel.Initialize(GameManager);
            BagInventorySlotsPanel.SlotClicked += OnBagSlotClicked;
            // A quick slot click hands the slot and the bag's Add method to MoveSlot, so the stack
            // goes back into the bag.
            QuickSlotsPanel.SlotClicked += slot => Inventory.QuickSlots.MoveSlot(slot, Inventory.BagInventory.Add);
            EquipmentPanel.Initialize(GameManager);
            _convertPanels = new Dictionary<string, UiItemConvertPanel>();
            foreach (UiItemConvertPanel panel in new UiItemConvertPanel[] { FireplacePanel, FurnacePanel, OvenPanel, ElectricOvenPanel, RepairbenchPanel, GardenBedPanel })
            {
                // Each station panel gets no show parameters and starts hidden, so none appears
                // until ShowWithParams picks it.
                panel.Init(GameManager, null);
                panel.Hide();
                // The key is the runtime class name, which the "item_convert_panel" parameter must
                // match, e.g. "FurnacePanel".
                _convertPanels[panel.GetType().Name] = panel;
            }
            UIEventListener.Get(CloseButton).onClick += OnCloseClicked;
        }

        /// <summary>
        /// Shows the panel with the station panel named by "item_convert_panel", working on
        /// "startable_object", and returns that station panel.
        /// </summary>
        public UiBasePanelView ShowWithParams(Dictionary<string, object> parameters)
        {
            Show();
            // Switching stations without closing first hides the old one, so only one station
            // panel is visible.
            if (_currentConvertPanel != null)
            {
                _currentConvertPanel.Hide();
            }
            // A name that is not registered, or a missing key, throws KeyNotFoundException. A
            // startable object that is not an IStartable becomes null through the as cast.
            _currentConvertPanel = _convertPanels[(string)parameters["item_convert_panel"]];
            _currentConvertPanel.Startable = parameters["startable_object"] as IStartable;
            _currentConvertPanel.Show();
            return _currentConvertPanel;
        }

        protected override void OnShow()
        {
            // Both slot panels are bound again to the player's current inventories each time the
            // panel is shown.
            BagInventorySlotsPanel.Show(Inventory.BagInventory);
            QuickSlotsPanel.Show(Inventory.QuickSlots);
        }

        public override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);
            // Refreshing on every update keeps slot texts in step with moves made by clicks or by
            // the station.
            BagInventorySlotsPanel.Refresh();
            QuickSlotsPanel.Refresh();
            if (_currentConvertPanel != null)
            {
                _currentConvertPanel.OnUpdate(deltaTime);
            }
        }

        private void OnBagSlotClicked(InventorySlot slot)
        {
            if (_currentConvertPanel != null)
            {
                _currentConvertPanel.PutIn(Inventory.BagInventory, slot);
            }
            else
            {
                Inventory.BagInventory.MoveSlot(slot, Inventory.QuickSlots.Add);
            }
        }

        private void OnCloseClicked(GameObject go)
        {
            if (_currentConvertPanel != null)
            {
                _currentConvertPanel.Hide();
                // With no station set, later bag clicks go to the quick slots until ShowWithParams
                // sets one again.
                _currentConvertPanel = null;
            }
            Hide();
        }
    }
}
