/*
 * Runs a wood-burning fireplace that the player can fuel, start, stop, damage, carry and save.
 * Fuel sits in a one-slot inventory. StartAction takes one "wood" and turns on the smoke, light
 * and log visuals; Update then counts burn time, takes the next log every 20 seconds, and stops
 * the fire when none is left. Use opens the fireplace panel and keeps it in _panel, so fuel
 * changes can refresh it. Init must run first, because Update and the actions rely on the process
 * status it creates.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.Models.Items;
using Assets.Scripts.UI.GameUi.GameInventory;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
    public class FireplaceInteractive : MonoBehaviour, IInitializable, IBaseInteractive, IHitable, IInventoryThing, IMoveable, IStartable
    {
        public ParticleSystem SmokeParticles;
        public GameObject WoodlogsGameObject;
        public GameObject LightGameObject;
        public Inventory FuelInventory;
        public float StrengthPoints;

        private float _maxHp;
        private Transform _oldParentTransform;
        private GameManager _gameManager;
        private FireplacePanel _panel;
        private ItemProcessStatus _processStatus;

        private bool _isInitialized;

        public GameObject MainGameObject { get; set; }

        public int GlobalId { get; set; }

        #region Initializing

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            MainGameObject = gameObject;

            // A new one-slot inventory replaces any inspector value; SetInventoryList can swap in
            // another one afterwards.
            FuelInventory = new Inventory();

            FuelInventory.Init(1);
            // The inspector strength becomes the maximum, so a fireplace set to 100 starts at 100
            // of 100 HP.
            _maxHp = StrengthPoints;
            _processStatus = new ItemProcessStatus();
            // This class reads only the 20-second burn time; the conversion and skip values are
            // just kept in the status that GetWorkStatus exposes.
            _processStatus.FullFuelBurnTime = 20;
            _processStatus.FullResourceConversionTime = 30;
            _processStatus.SkipPrice = 0;
            _processStatus.FullSkipPrice = 10;
            // StopAction starts the fireplace cold, with every effect hidden whatever the prefab
            // had active.
            StopAction();
            _isInitialized = true;
        }

        #endregion

        #region Processing

        private void Update()
        {
            if (!_isInitialized)
                return;
            // Nothing advances while stopped, so time spent stopped is not counted toward the
            // current log.
            if (!_processStatus.OnProgress)
                return;
            _processStatus.CurrentFuelBurnTime += Time.deltaTime;

            //finalize fuel
            if (_processStatus.CurrentFuelBurnTime >= _processStatus.FullFuelBurnTime)
            {
                // ItemFuel is cleared first because GetSomeFuel returns early while a fuel item is
                // set. With wood left, the next log starts at once; otherwise the fire stops.
                // Example: three logs burn for about 60 seconds in all.
                _processStatus.CurrentFuelBurnTime = 0;
                _processStatus.ItemFuel = null;
                GetSomeFuel();
                if (_processStatus.ItemFuel == null)
                {
                    StopAction();
                    if (_panel != null)
                        _panel.Refresh();
                }
            }
        }
        #endregion
        #region Interaction

		public bool Use(PlayerViewController pvc = null)
        {
            var playerController = _gameManager.LevelManager.Player;
            // The parameters tell the player panel which conversion panel to show and which object
            // it controls. The panel is remembered so that fuel changes refresh it.
            _panel = playerController.PlayerUiController.GameScreenView.PlayerPanel.ShowWithParams(new Dictionary<string, object>
            {
                {"item_convert_panel", "FireplacePanel"},
                {"startable_object", this}
            }) as FireplacePanel;
            _panel.SetInventories(FuelInventory, null, null);
            _panel.Refresh();
            return true;
        }

        public void Hit(ItemBase item, float damageCoeff)
        {
            // Damage is item damage times the coefficient, so 50 HP hit by 10 damage at 1.5 drops
            // to 35. At 0 or below, the fireplace is removed through the world objects creator.
            StrengthPoints -= item.DamagePoints * damageCoeff;
            if (StrengthPoints <= 0)
                SelfDestroy();
        }

        public MaterialType GetMaterialType()
        {
            return MaterialType.Wood;
        }

        public float GetHp()
        {
            return StrengthPoints;
        }

        public bool NeedShowDamage()
        {
            return true;
        }

        /// <summary>
        /// Sets both the current and the maximum value, so this also fully heals the fireplace.
        /// </summary>
        public void SetMaxHp(float newHp)
        {
            _maxHp = newHp;
            StrengthPoints = newHp;
        }

        public float GetMaxHp()
        {
            return _maxHp;
        }

        public List<Inventory> GetInventoryList()
        {
            var result = new List<Inventory>();
            result.Add(FuelInventory);
            return result;
        }

        public void SetInventoryList(List<Inventory> inventoryList)
        {
            if (inventoryList != null)
            {
                // Only the first entry is used, which matches the single inventory that
                // GetInventoryList returns.
                FuelInventory = inventoryList[0];
            }
        }

        public bool Grab(PlayerViewController player)
        {
            _oldParentTransform = transform.parent;
            // While carried, the fireplace hangs at the player's carry point with zero offset and
            // kinematic physics. Place restores the old parent and physics, and Unity keeps the
            // world position when reparenting.
            transform.parent = player.WorldInteractionController.CarryObjectPoint.transform;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            GetComponent<Rigidbody>().isKinematic = true;
            return true;
        }

        public bool Place()
        {
            transform.parent = _oldParentTransform;
            GetComponent<Rigidbody>().isKinematic = false;
            return true;
        }

        #endregion

	    private void SelfDestroy()
        {
            _gameManager.LevelManager.WorldObjectsCreator.RemoveGroundPlacementObject(this);
        }

        #region Starting/Skipping

        public void StartAction()
        {
            // Starting while already burning does nothing; with no wood in the inventory, the
            // fireplace stays off.
            if (_processStatus.OnProgress)
            {
                return;
            }
            GetSomeFuel();
            if (_processStatus.ItemFuel != null)
            {
                _processStatus.OnProgress = true;
                ActivateBurnEffect();
            }
        }

        public void StopAction()
        {
            // ItemFuel and its burn time are kept. A later StartAction therefore continues the
            // same log without taking new wood, because GetSomeFuel returns early while a fuel
            // item is set.
            _processStatus.OnProgress = false;
            SmokeParticles.Stop();
            LightGameObject.SetActive(false);
            WoodlogsGameObject.SetActive(false);
        }

        public void SkipIteration()
        {
        }

        #endregion

	    private void GetSomeFuel()
        {
            if (_processStatus.ItemFuel != null)
                return;
            // One unit named "wood" is removed. Only if that succeeds is a new wood item set and
            // the burn timer reset.
            var woodConsumed = FuelInventory.RemoveAmountResourceByName("wood", 1);
            if (woodConsumed)
            {
                _processStatus.ItemFuel = FactoryManager.ItemBasePool.GetItem("wood");
                _processStatus.CurrentFuelBurnTime = 0;
                if (_panel != null)
                    _panel.Refresh();
            }
        }

        #region EffectsControl

        private void ActivateBurnEffect()
        {
            SmokeParticles.Play();
            LightGameObject.SetActive(true);
            WoodlogsGameObject.SetActive(true);
        }

        #endregion

        #region Process status getter

        public ItemProcessStatus GetWorkStatus()
        {
            return _processStatus;
        }

        #endregion
    }
}
