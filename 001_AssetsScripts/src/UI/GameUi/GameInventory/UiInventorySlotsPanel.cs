using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.UI.GameUi.HUD;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    /// <summary>
    /// The player's bag; it redraws itself when the bag changes.
    /// </summary>
    public class UiInventorySlotsPanel : UiBaseWidget
    {
        public UILabel ItemsLabel;

        private Inventory Bag
        {
            get { return GameManager.LevelManager.Player.InventoryController.PlayerInventory.BagInventory; }
        }

        public void Refresh()
        {
            Bag.ChangedAndNeedsRefresh = false;
            ItemsLabel.text = UiItemConvertPanel.Describe(Bag);
        }

        protected override void OnUpdate(float timeDelta)
        {
            if (Bag.ChangedAndNeedsRefresh)
            {
                Refresh();
            }
        }
    }
}
