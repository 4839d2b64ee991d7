using Assets.Scripts.Controllers.World.Base;

namespace Assets.Scripts.Controllers.InventoryData
{
    /// <summary>
    /// One place in an inventory. A holder whose amount has dropped to zero leaves it empty.
    /// </summary>
    public class InventorySlot
    {
        public ItemHolder PlacedItem { get; set; }

        public bool IsEmpty
        {
            get { return PlacedItem == null || PlacedItem.Amount <= 0; }
        }
    }
}
