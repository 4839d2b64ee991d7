using Assets.Scripts.Controllers.MainManagers.ModelsManager;
using Assets.Scripts.Models.Items;

namespace Assets.Scripts.Models.FactoryManager
{
    /// <summary>
    /// Finds item models loaded by ModelsData, by any of their names. Shop packages are looked up
    /// after the items.
    /// </summary>
    public static class ItemBasePool
    {
        public static ItemBase GetItem(string itemName)
        {
            ItemBase item;
            if (ModelsData.AllItems.TryGetValue(itemName, out item))
            {
                return item;
            }
            return ModelsData.ShopItems[itemName];
        }
    }
}
