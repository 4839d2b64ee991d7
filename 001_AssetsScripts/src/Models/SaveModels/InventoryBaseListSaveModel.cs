using System.Collections.Generic;
using Assets.Scripts.Controllers.InventoryData;

namespace Assets.Scripts.Models.SaveModels
{
    /// <summary>
    /// The inventories of one object, in the object's own list order.
    /// </summary>
    public class InventoryBaseListSaveModel
    {
        public List<InventoryBaseSaveModel> InventoryList;

        public InventoryBaseListSaveModel(List<Inventory> inventories)
        {
            InventoryList = new List<InventoryBaseSaveModel>();
            foreach (Inventory inventory in inventories)
            {
                InventoryList.Add(new InventoryBaseSaveModel(inventory));
            }
        }
    }
}
