using System;
using System.Text;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    /// <summary>
    /// Panel of a station: its fuel, source and destination inventories, its progress, and the
    /// start, stop, skip and help buttons. A null inventory is one the station does not have.
    /// </summary>
    public class UiItemConvertPanel : UiBasePanelView
    {
        public UILabel FuelLabel;
        public UILabel SourceLabel;
        public UILabel DestinationLabel;
        public UILabel StatusLabel;
        public UILabel SkipPriceLabel;
        public UISprite ProgressSprite;
        public GameObject StartButton;
        public GameObject StopButton;
        public GameObject SkipButton;
        public GameObject HelpButton;

        public event Action OnHelpCliked;

        public IStartable Startable { get; set; }

        protected Inventory FuelInventory;
        protected Inventory SourceInventory;
        protected Inventory DestinationInventory;

        protected override void OnInitialize()
        {
            UIEventListener.Get(StartButton).onClick += go => RunAction(startable => startable.StartAction());
            UIEventListener.Get(StopButton).onClick += go => RunAction(startable => startable.StopAction());
            UIEventListener.Get(SkipButton).onClick += go => RunAction(startable => startable.SkipIteration());
            UIEventListener.Get(HelpButton).onClick += OnHelpClicked;
        }

        public void SetInventories(Inventory fuel, Inventory source, Inventory destination)
        {
            FuelInventory = fuel;
            SourceInventory = source;
            DestinationInventory = destination;
            FuelLabel.text = fuel != null ? Describe(fuel) : string.Empty;
            SourceLabel.text = source != null ? Describe(source) : string.Empty;
            DestinationLabel.text = destination != null ? Describe(destination) : string.Empty;
        }

        /// <summary>
        /// Redraws the inventories, whose amounts a station may change in place, then the progress.
        /// </summary>
        public virtual void Refresh()
        {
            RefreshInventory(FuelInventory, FuelLabel);
            RefreshInventory(SourceInventory, SourceLabel);
            RefreshInventory(DestinationInventory, DestinationLabel);
            RefreshStatus();
        }

        public override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);
            Refresh();
        }

        private void RefreshStatus()
        {
            ItemProcessStatus status = Startable.GetWorkStatus();
            StatusLabel.text = status.ItemProcessing != null
                ? Localization.Get(status.ItemProcessing.LocalizedName)
                : Localization.Get(status.OnProgress ? "ui-station_working" : "ui-station_stopped");
            ProgressSprite.fillAmount = status.ItemProcessing != null && status.FullResourceConversionTime > 0
                ? Mathf.Clamp01(status.CurrentResourceConversionTime / status.FullResourceConversionTime)
                : 0f;
            SkipPriceLabel.text = status.SkipPrice.ToString();
        }

        private static void RefreshInventory(Inventory inventory, UILabel label)
        {
            if (inventory == null)
            {
                return;
            }
            inventory.ChangedAndNeedsRefresh = false;
            label.text = Describe(inventory);
        }

        /// <summary>
        /// One line per filled slot: the item's name and amount.
        /// </summary>
        public static string Describe(Inventory inventory)
        {
            var text = new StringBuilder();
            foreach (InventorySlot slot in inventory.Slots)
            {
                ItemHolder holder = slot.PlacedItem;
                if (holder != null)
                {
                    text.AppendLine(Localization.Get(holder.Item.LocalizedName) + " x" + holder.Amount);
                }
            }
            return text.ToString();
        }

        private void RunAction(Action<IStartable> action)
        {
            action(Startable);
            Refresh();
        }

        private void OnHelpClicked(GameObject go)
        {
            if (OnHelpCliked != null)
            {
                OnHelpCliked();
            }
        }
    }
}
