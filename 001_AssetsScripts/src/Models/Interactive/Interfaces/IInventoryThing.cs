using System.Collections.Generic;
using Assets.Scripts.Controllers.InventoryData;

namespace Assets.Scripts.Models.Interactive.Interfaces
{
    /// <summary>
    /// An object that keeps inventories; the list order is fixed by each implementer.
    /// </summary>
    public interface IInventoryThing
    {
        List<Inventory> GetInventoryList();
        void SetInventoryList(List<Inventory> inventoryList);
    }
}
