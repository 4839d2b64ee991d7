using System.Collections.Generic;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.UI.GameUi.Farming;
using Assets.Scripts.UI.GameUi.GameInventory;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi
{
    /// <summary>
    /// The player's panel: bag and equipment, and beside them the panel of the station in use.
    /// Station panels are found by their class name.
    /// </summary>
    public class UiPlayerPanelView : UiBasePanelView
    {
        public UiInventorySlotsPanel BagInventorySlotsPanel;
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

        protected override void OnInitialize()
        {
            BagInventorySlotsPanel.Initialize(GameManager);
            EquipmentPanel.Initialize(GameManager);
            _convertPanels = new Dictionary<string, UiItemConvertPanel>();
            foreach (UiItemConvertPanel panel in new UiItemConvertPanel[] { FireplacePanel, FurnacePanel, OvenPanel, ElectricOvenPanel, RepairbenchPanel, GardenBedPanel })
            {
                panel.Init(GameManager, null);
                panel.Hide();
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
            if (_currentConvertPanel != null)
            {
                _currentConvertPanel.Hide();
            }
            _currentConvertPanel = _convertPanels[(string)parameters["item_convert_panel"]];
            _currentConvertPanel.Startable = parameters["startable_object"] as IStartable;
            _currentConvertPanel.Show();
            return _currentConvertPanel;
        }

        protected override void OnShow()
        {
            BagInventorySlotsPanel.Refresh();
        }

        public override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);
            if (_currentConvertPanel != null)
            {
                _currentConvertPanel.OnUpdate(deltaTime);
            }
        }

        private void OnCloseClicked(GameObject go)
        {
            if (_currentConvertPanel != null)
            {
                _currentConvertPanel.Hide();
                _currentConvertPanel = null;
            }
            Hide();
        }
    }
}
