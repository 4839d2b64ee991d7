/*
 * Panel for a converting station, bound to its three inventories by SetInventories and to the
 * station's controls through Startable. Every frame OnUpdate redraws the slots and the work
 * status, and start, stop and skip clicks call the station and redraw at once. Clicking a slot
 * moves its stack to the player's inventory, and PutIn moves a stack from the bag into the
 * station.
 */
using System;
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
        public UiInventorySlotsPanel FuelSlots;
        public UiInventorySlotsPanel SourceSlots;
        public UiInventorySlotsPanel DestinationSlots;
        public UILabel StatusLabel;
        public UILabel SkipPriceLabel;
        public UISprite ProgressSprite;
        public GameObject StartButton;
        public GameObject StopButton;
        public GameObject SkipButton;
        public GameObject HelpButton;

        /// <summary>
        /// Raised only when something has subscribed; the panel itself does nothing else on help.
        /// </summary>
        public event Action OnHelpCliked;

        /// <summary>
        /// Must be set before the panel updates, because every refresh asks it for the work status.
        /// </summary>
        public IStartable Startable { get; set; }

        protected Inventory FuelInventory;
        protected Inventory SourceInventory;
        protected Inventory DestinationInventory;

        protected override void OnInitialize()
        {
            // Every action goes through RunAction, so the panel is redrawn in the same click and
            // not only on the next frame.
            UIEventListener.Get(StartButton).onClick += go => RunAction(startable => startable.StartAction());
            UIEventListener.Get(StopButton).onClick += go => RunAction(startable => startable.StopAction());
            UIEventListener.Get(SkipButton).onClick += go => RunAction(startable => startable.SkipIteration());
            UIEventListener.Get(HelpButton).onClick += OnHelpClicked;
            // The slot panels are initialized before their click events are hooked.
            FuelSlots.Initialize(GameManager);
            SourceSlots.Initialize(GameManager);
            DestinationSlots.Initialize(GameManager);
            // These handlers read the fields at click time, so they follow whatever SetInventories
            // bound last.
            FuelSlots.SlotClicked += slot => TakeOut(FuelInventory, slot);
            SourceSlots.SlotClicked += slot => TakeOut(SourceInventory, slot);
            DestinationSlots.SlotClicked += slot => TakeOut(DestinationInventory, slot);
        }

        public void SetInventories(Inventory fuel, Inventory source, Inventory destination)
        {
            FuelInventory = fuel;
            SourceInventory = source;
            DestinationInventory = destination;
            FuelSlots.Show(fuel);
            SourceSlots.Show(source);
            DestinationSlots.Show(destination);
        }

        /// <summary>
        /// Redraws the inventories, whose amounts a station may change in place, then the progress.
        /// </summary>
        public virtual void Refresh()
        {
            FuelSlots.Refresh();
            SourceSlots.Refresh();
            DestinationSlots.Refresh();
            RefreshStatus();
        }

        /// <summary>
        /// Moves a stack of the player's bag in: wood to the fuel where the station burns fuel,
        /// anything else to the source. What doesn't fit stays in the bag.
        /// </summary>
        public void PutIn(Inventory bag, InventorySlot slot)
        {
            // An item counts as wood when "wood" is among its names; without a fuel inventory,
            // wood goes to the source as well.
            Inventory target = FuelInventory != null && slot.PlacedItem.Item.Names.Contains("wood") ? FuelInventory : SourceInventory;
            // If the chosen inventory is null as well, nothing moves.
            if (target != null)
            {
                bag.MoveSlot(slot, target.Add);
            }
        }

        private void TakeOut(Inventory inventory, InventorySlot slot)
        {
            // The reverse of PutIn: the station's stack goes to the player's inventory through its
            // AddItem.
            inventory.MoveSlot(slot, GameManager.LevelManager.Player.InventoryController.PlayerInventory.AddItem);
        }

        public override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);
            Refresh();
        }

        private void RefreshStatus()
        {
            ItemProcessStatus status = Startable.GetWorkStatus();
            // The name of the item being processed comes first; otherwise the label says whether
            // the station is working or stopped.
            StatusLabel.text = status.ItemProcessing != null
                ? Localization.Get(status.ItemProcessing.LocalizedName)
                : Localization.Get(status.OnProgress ? "ui-station_working" : "ui-station_stopped");
            // 3 of 12 seconds gives a fill of 0.25. With nothing being processed, or a zero full
            // time, the bar stays empty and no division happens.
            ProgressSprite.fillAmount = status.ItemProcessing != null && status.FullResourceConversionTime > 0
                ? Mathf.Clamp01(status.CurrentResourceConversionTime / status.FullResourceConversionTime)
                : 0f;
            SkipPriceLabel.text = status.SkipPrice.ToString();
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
