using Assets.Scripts.Models.Items;

namespace Assets.Scripts.Controllers.World.Base
{
    /// <summary>
    /// A world object that takes hits from the player's items.
    /// </summary>
    public interface IHitable
    {
        void Hit(ItemBase item, float damageCoeff);
        MaterialType GetMaterialType();
        float GetHp();
        float GetMaxHp();
        void SetMaxHp(float newHp);
        bool NeedShowDamage();
    }
}
