using Assets.Scripts.Models.Items;

namespace Assets.Scripts.Controllers.World.Base
{
    /// <summary>
    /// A stack of one item: how many, and its condition from 0 (broken) to 1 (new).
    /// </summary>
    public class ItemHolder
    {
        public ItemHolder(ItemBase item, int amount, float condition)
        {
            Item = item;
            Amount = amount;
            Condition = condition;
        }

        public ItemBase Item { get; private set; }
        public int Amount { get; set; }
        public float Condition { get; set; }
    }
}
