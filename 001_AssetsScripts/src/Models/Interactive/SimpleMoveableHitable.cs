/*
 * Adds health, damage and removal to a carriable object, plus a Use that only reports success.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.Models.Items;

namespace Assets.Scripts.Models.Interactive
{
    public class SimpleMoveableHitable : SimpleMoveable, IInitializable, IHitable, IBaseInteractive
    {
        public UnityEngine.GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }
        public bool OneTimeUse { get; set; }

        public float StrengthPoints;
        protected float _maxHp;
        protected float _hp;
        protected GameManager _gameManager;

        /// <summary>
        /// Because the class lists IInitializable again, calls through that interface reach this
        /// method. It runs the base Init first to cache the rigidbody, then sets health from
        /// StrengthPoints.
        /// </summary>
        public void Init(GameManager gameManager)
        {
            base.Init(gameManager);

            _gameManager = gameManager;
            SetMaxHp(StrengthPoints);
            OneTimeUse = true;
            MainGameObject = gameObject;
        }

        /// <summary>
        /// Health is tracked in _hp, not StrengthPoints, and removal happens only once it drops
        /// below zero. Example: 10 health and a 10-point hit leave 0, so the object survives until
        /// the next hit.
        /// </summary>
        public void Hit(ItemBase item, float damageCoeff)
        {
            _hp -= item.DamagePoints * damageCoeff;
            if (_hp < 0)
            {
                SelfDestroy();
            }
        }

        public MaterialType GetMaterialType()
        {
            return MaterialType.Meat;
        }

        /// <summary>
        /// Resets current health to the new maximum.
        /// </summary>
        public void SetMaxHp(float newHp)
        {
            _maxHp = newHp;
            _hp = _maxHp;
        }

        public float GetMaxHp()
        {
            return _maxHp;
        }

        public float GetHp()
        {
            return _hp;
        }

        public bool NeedShowDamage()
        {
            return true;
        }

        private void SelfDestroy()
        {
            _gameManager.LevelManager.WorldObjectsCreator.RemoveGroundPlacementObject(this);
        }

        /// <summary>
        /// Does nothing and reports success; IsUsing always reports false.
        /// </summary>
        public bool Use(PlayerViewController pvc = null)
        {
            return true;
        }

        public bool IsUsing()
        {
            return false;
        }
    }
}
