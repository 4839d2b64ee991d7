/*
 * Runs a furnace that burns wood to turn resources into products over time. Three inventories hold
 * fuel (1 slot), sources (2) and results (2). StartAction takes a log, turns on the effects and
 * sound, and picks the first source resource whose furnace conversion fits in the results. Update
 * then counts burn and conversion time. Each finished item places its results and pulls the next
 * source, and each spent log pulls the next log or stops the furnace. Money can skip the remaining
 * conversion, at a price that falls as the item nears completion.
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
    public class FurnaceInteractive : MonoBehaviour, IInitializable, IBaseInteractive, IHitable, IInventoryThing, IMoveable, IStartable
    {
        public ParticleSystem SmokeParticles;
        public GameObject LightGameObject;
        public GameObject WoodlogsGameObject;
        public AudioSource AudioSource;
        public Inventory FuelInventory;
        public Inventory SourceInventory;
        public Inventory DestinationInventory;
        public float StrengthPoints;

        private float _maxHp;
        private Transform _oldParentTransform;
        private GameManager _gameManager;
        private FurnacePanel _panel;
        private ItemProcessStatus _processStatus;

        private const int FUEL_INV_SLOTS_AMOUNT = 1;
        private const int SOURCE_INV_SLOTS_AMOUNT = 2;
        private const int DEST_INV_SLOTS_AMOUNT = 2;

        private bool _isInitialized;

        
        public GameObject MainGameObject { get; set; }

        public int GlobalId { get; set; }

        #region Initializing

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            MainGameObject = gameObject;

            // New inventories replace any inspector values; SetInventoryList can swap in other
            // ones afterwards.
            FuelInventory = new Inventory();
            SourceInventory = new Inventory();
            DestinationInventory = new Inventory();

            FuelInventory.Init(FUEL_INV_SLOTS_AMOUNT);
            SourceInventory.Init(SOURCE_INV_SLOTS_AMOUNT);
            DestinationInventory.Init(DEST_INV_SLOTS_AMOUNT);

            // The inspector strength becomes both the current and the maximum HP.
            _maxHp = StrengthPoints;
            _processStatus = new ItemProcessStatus();
            // Each log burns for 20 seconds and each item converts in 30. The skip price starts at
            // 0, so no skip is possible until Update has priced an item in progress, and the price
            // never exceeds FullSkipPrice, which is 10.
            _processStatus.FullFuelBurnTime = 20;
            _processStatus.FullResourceConversionTime = 30;
            _processStatus.SkipPrice = 0;
            _processStatus.FullSkipPrice = 10;
            // StopAction starts the furnace cold, with smoke, light, logs and sound all off.
            StopAction();
            _isInitialized = true;
        }

        #endregion

        #region Starting/Skipping

        public void StartAction()
        {
            if (_processStatus.OnProgress)
            {
                return;
            }
            // GetSomeFuel already turns on the effects when it takes a new log; the call below
            // also covers a log kept from an earlier stop.
            GetSomeFuel();
            if (_processStatus.ItemFuel != null)
            {
                ActivateBurnEffect();
                // If no source item fits, the furnace burns without converting until a new log or
                // a finished item triggers another search.
                ProcessSourceItem();
                _processStatus.OnProgress = true;
            }
        }

        public void SkipIteration()
        {
            // A skip is only possible while an item is processing and the price is above 0. Money
            // must be at least the price, so money 10 at price 10 is enough.
            // WriteMoney gets the new total and the change.
            if (_processStatus.ItemProcessing != null && _processStatus.SkipPrice > 0)
            {
                var money = _gameManager.GameMoney.GetMoneyAmount();
                if (money >= _processStatus.SkipPrice)
                {
                    _gameManager.GameMoney.WriteMoney(money - _processStatus.SkipPrice, -_processStatus.SkipPrice);
                    FinalizeItem();
                }
            }
        }

        private void ProcessSourceItem()
        {
            // Only one item is processed at a time, so a call during a conversion does nothing.
            if (_processStatus.ItemProcessing != null)
            {
                return;
            }
            // Slots are scanned in order, and the first resource with conversion type "furnace"
            // whose results all fit is taken. An item whose results don't fit is skipped, so a
            // later slot can still be used.
            for (int i = 0; i < SourceInventory.Slots.Count; i++)
            {
                var placedItem = SourceInventory.Slots[i].PlacedItem;
                if (placedItem != null && placedItem.Amount > 0 && placedItem.Item is ItemResource)
                {
                    var itemResource = placedItem.Item as ItemResource;
                    if (itemResource.Conversion != null && itemResource.Conversion.ConverterType == "furnace")
                    {
                        var noPlace = false;
                        foreach (var result in itemResource.Conversion.ConvertResult)
                        {
                            if (!DestinationInventory.CanBeAddedItem(result.Key, result.Value))
                            {
                                noPlace = true;
                                break;
                            }
                        }
                        if(noPlace)
                            continue;
                        _processStatus.ItemProcessing = itemResource;
                        _processStatus.CurrentResourceConversionTime = 0;
                        // Exactly one unit is taken per conversion, and a slot that reaches 0 is
                        // emptied. Example: 3 units in a slot become 2, then 1, and then the slot
                        // is cleared.
                        placedItem.Amount -= 1;
                        if (placedItem.Amount == 0)
                            SourceInventory.Slots[i].PlacedItem = null;
                        break;
                    }
                }
            }
        }

        #endregion

        #region Process status getter

        public ItemProcessStatus GetWorkStatus()
        {
            return _processStatus;
        }

        #endregion

        #region Processing

        private void Update()
        {
            if (!_isInitialized)
                return;
            // While stopped, neither timer advances, so a half-converted item simply waits.
            if (!_processStatus.OnProgress)
                return;
            var delta = Time.deltaTime;
            _processStatus.CurrentFuelBurnTime += delta;

            //finalize processing
            if (_processStatus.ItemProcessing != null)
            {
                _processStatus.CurrentResourceConversionTime += delta;
                // The price scales with the remaining share of conversion time, rounded up. With a
                // full price of 10 and 30 seconds, 12 seconds in gives ceil(10 × 18 / 30) = 6, and
                // 29.5 seconds in gives ceil(0.17) = 1.
                _processStatus.SkipPrice = Mathf.CeilToInt(_processStatus.FullSkipPrice*
                                                           ((_processStatus.FullResourceConversionTime -
                                                             _processStatus.CurrentResourceConversionTime)/
                                                            _processStatus.FullResourceConversionTime));
                // The conversion still completes if the fuel runs out in the same frame, because
                // the fuel check runs after it.
                if (_processStatus.CurrentResourceConversionTime >= _processStatus.FullResourceConversionTime)
                {
                    FinalizeItem();
                }
            }

            //finalize fuel
            if (_processStatus.CurrentFuelBurnTime >= _processStatus.FullFuelBurnTime)
            {
                // ItemFuel is cleared first because GetSomeFuel returns early while a fuel item is
                // set.
                _processStatus.CurrentFuelBurnTime = 0;
                _processStatus.ItemFuel = null;
                GetSomeFuel();
                if (_processStatus.ItemFuel == null)
                {
                    // Stopping leaves any item in progress set. After the next StartAction it
                    // resumes from its elapsed time, because ProcessSourceItem then returns early.
                    StopAction();
                    if (_panel != null)
                        _panel.Refresh();
                }
                else
                {
                    // With a new log and nothing converting, the sources are searched again, for
                    // example for items whose results did not fit before.
                    if (_processStatus.ItemProcessing == null)
                        ProcessSourceItem();
                }
            }
        }

        private void FinalizeItem()
        {
            // Each result key and amount becomes a new item holder added to the results inventory;
            // ProcessSourceItem checked that they fit when it took the item.
            var itemResource = _processStatus.ItemProcessing as ItemResource;
            foreach (var kvp in itemResource.Conversion.ConvertResult)
            {
                PlaceResult(FactoryManager.ItemHolderFactory.GetItem(kvp.Key, kvp.Value));
            }
            _processStatus.ItemProcessing = null;
            _processStatus.CurrentResourceConversionTime = 0;
            // Chaining straight to the next source item keeps conversion going without a new
            // StartAction for as long as the furnace stays on.
            ProcessSourceItem();
            if (_panel != null)
                _panel.Refresh();
        }

        #endregion

        #region Stopping

        public void StopAction()
        {
            _processStatus.OnProgress = false;
            SmokeParticles.Stop();
            LightGameObject.SetActive(false);
            WoodlogsGameObject.SetActive(false);
            // The audio source is optional, so it is checked for null both here and in
            // ActivateBurnEffect.
            if (AudioSource != null)
            {
                AudioSource.Stop();
            }
        }

        #endregion

        #region Interaction

        public bool Use(PlayerViewController pvc = null)
        {
            var playerController = _gameManager.LevelManager.Player;
            _panel = playerController.PlayerUiController.GameScreenView.PlayerPanel.ShowWithParams(new Dictionary<string, object>
            {
                {"item_convert_panel", "FurnacePanel"},
                {"startable_object", this}
            }) as FurnacePanel;
            _panel.SetInventories(FuelInventory, SourceInventory, DestinationInventory);
            SourceInventory.ChangedAndNeedsRefresh = true;
            DestinationInventory.ChangedAndNeedsRefresh = true;
            _panel.Refresh();

            return true;
        }

        public void Hit(ItemBase item, float damageCoeff)
        {
            // Damage is item damage times the coefficient, so 10 at 1.5 takes 15 HP. At 0 or
            // below, the furnace is removed through the world objects creator.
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
            result.Add(SourceInventory);
            result.Add(DestinationInventory);
            return result;
        }

        public void SetInventoryList(List<Inventory> inventoryList)
        {
            if (inventoryList != null)
            {
                // Three entries map to fuel, source and results. A two-entry list has no fuel
                // inventory, so it gets a fresh, empty one-slot fuel inventory. Any other count
                // changes nothing.
                if (inventoryList.Count == 3)
                {
                    FuelInventory = inventoryList[0];
                    SourceInventory = inventoryList[1];
                    DestinationInventory = inventoryList[2];
                }
                if (inventoryList.Count == 2)
                {
                    FuelInventory = new Inventory();
                    FuelInventory.Init(FUEL_INV_SLOTS_AMOUNT);
                    SourceInventory = inventoryList[0];
                    DestinationInventory = inventoryList[1];
                }
            }
        }

        public bool Grab(PlayerViewController player)
        {
            _oldParentTransform = transform.parent;
            // While carried, the furnace hangs at the carry point with zero local offset and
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

        private void GetSomeFuel()
        {
            if (_processStatus.ItemFuel != null)
                return;
            // Only units named "wood" count as fuel; this class never burns any other item placed
            // in the fuel slot.
            var woodConsumed = FuelInventory.RemoveAmountResourceByName("wood", 1);
            if (woodConsumed)
            {
                _processStatus.ItemFuel = FactoryManager.ItemBasePool.GetItem("wood");
                _processStatus.CurrentFuelBurnTime = 0;
                if (_panel != null)
                    _panel.Refresh();
                ActivateBurnEffect();
            }
        }

        #region EffectsControl

        private void ActivateBurnEffect()
        {
            SmokeParticles.Play();
            LightGameObject.SetActive(true);
            WoodlogsGameObject.SetActive(true);
            if (AudioSource != null)
            {
                AudioSource.Play();
            }
        }

        #endregion

        private void PlaceResult(ItemHolder itemHolder)
        {
            DestinationInventory.Add(itemHolder);
        }

	    private void SelfDestroy()
        {
            _gameManager.LevelManager.WorldObjectsCreator.RemoveGroundPlacementObject(this);
        }
    }
}
