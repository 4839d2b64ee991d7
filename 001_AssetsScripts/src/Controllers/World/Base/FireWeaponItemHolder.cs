using Assets.Scripts.Models.Items;

namespace Assets.Scripts.Controllers.World.Base
{
    /// <summary>
    /// A firearm stack that also keeps the rounds loaded in it.
    /// </summary>
    public class FireWeaponItemHolder : ItemHolder
    {
        public FireWeaponItemHolder(ItemBase item, int amount, float condition) : base(item, amount, condition)
        {
        }

        public int AmmoAmount { get; set; }
    }
}
