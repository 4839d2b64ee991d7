using System.Collections.Generic;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Base
{
    /// <summary>
    /// A world object that gives items when hit, from its list of products (item, amount left).
    /// Producers have no health, like buildings: both HP getters return -1 and no damage is shown.
    /// </summary>
    public abstract class HitableProducer : MonoBehaviour, IHitable
    {
        public GameManager GameManager { get; private set; }

        public abstract List<KeyValuePair<ItemBase, int>> Products { get; set; }

        /// <summary>
        /// How many units one full hit takes.
        /// </summary>
        public abstract int ProductSize { get; set; }

        public virtual void Init(GameManager gameManager)
        {
            GameManager = gameManager;
        }

        public abstract void Hit(ItemBase weaponItem, float damageFactor);

        public abstract MaterialType GetMaterialType();

        /// <summary>
        /// Takes up to count units of the product at index idx and returns them as a stack.
        /// </summary>
        public abstract ItemHolder Produce(KeyValuePair<ItemBase, int> item, int idx, int count);

        public float GetHp()
        {
            return -1.0f;
        }

        public float GetMaxHp()
        {
            return -1.0f;
        }

        public void SetMaxHp(float newHp)
        {
        }

        public bool NeedShowDamage()
        {
            return false;
        }
    }
}
