using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;

namespace Assets.Scripts.Models.FactoryManager
{
    /// <summary>
    /// Makes inventory holders for items. A firearm gets a FireWeaponItemHolder, which keeps its
    /// loaded rounds.
    /// </summary>
    public static class ItemHolderFactory
    {
        public static ItemHolder GetItem(string itemName, int amount, float condition = 1f)
        {
            return CreateItemHolder(ItemBasePool.GetItem(itemName), amount, condition);
        }

        public static ItemHolder CreateItemHolder(ItemBase item, int amount, float condition)
        {
            if (item is ItemFirearm)
            {
                return new FireWeaponItemHolder(item, amount, condition);
            }
            return new ItemHolder(item, amount, condition);
        }
    }
}
