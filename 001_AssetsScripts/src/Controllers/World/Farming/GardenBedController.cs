/*
 * Runs one garden bed with a one-slot seed input and a two-slot output. StartAction takes one seed
 * from the input and spawns plant meshes, then Update refreshes growth every 2 seconds from real
 * elapsed time since planting. Growth scales the meshes and lowers the skip price. When growth
 * completes, FinalizeItem fills the output with the harvest and one seed. Taking all of the
 * harvest out of the output removes the meshes and clears the plant. Hits lower the bed's strength
 * until it unregisters from FarmingManager and destroys itself. Init must run first, because every
 * other path uses the manager, inventories and status it creates.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models;
using Assets.Scripts.Models.FactoryManager;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.MultiplayerWorld;
using Assets.Scripts.Models.SaveModels;
using Assets.Scripts.Tools.WorkWithFiles;
using Assets.Scripts.UI.GameUi.Farming;
using Assets.Scripts.UI.GameUi.GameInventory;
using UnityEngine;
using ModelsManager = Assets.Scripts.Controllers.MainManagers.ModelsManager;

namespace Assets.Scripts.Controllers.World.Farming
{
    public class GardenBedController : MonoBehaviour, IBaseInteractive, IHitable, IInventoryThing, IStartable
    {
        public string BaseItemName { get; set; }
        public PlantModel CurrentPlant;
        public DateTime PlantTime;
        public DateTime FinishGrowTime;
        public bool OneTimeUse { get; set; }
        public GameObject MainGameObject { get; set; }
        public GameObject PlantPlaceCentral;
        public List<GameObject> PlantPlaces;
        public bool IsGrowUpFinished;
        public int GlobalId { get; set; }
        public Inventory SourceInventory;
        /// <summary>
        /// Slot 0 of SourceInventory is the only input slot read, by PlantSeed.
        /// </summary>
        private const int SOURCE_INV_SLOTS_AMOUNT = 1;
        public Inventory DestinationInventory;
        /// <summary>
        /// In the output, slot 0 takes the harvest and slot 1 takes the returned seed.
        /// </summary>
        private const int DEST_INV_SLOTS_AMOUNT = 2;
        public float StrengthPoints;
        /// <summary>
        /// Holds the strength set in the inspector, captured in Init.
        /// </summary>
        private float _maxHp;

        private GameManager _gameManager;
        private ItemProcessStatus _processStatus;
        private GardenBedPanel _panel;
        /// <summary>
        /// Starts at 0, so the first Update refreshes growth at once.
        /// </summary>
        private float _updateTimer;
        private List<GameObject> _plantsGameObjects;
        private bool _isInitialized;

        /// <summary>
        /// Both inventories are created empty here, and the change handler is attached to the
        /// output. Strength is reset to the inspector value.
        /// </summary>
        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            MainGameObject = gameObject;
            _plantsGameObjects = new List<GameObject>();
            SourceInventory = new Inventory();
            DestinationInventory = new Inventory();
            SourceInventory.Init(SOURCE_INV_SLOTS_AMOUNT);
            DestinationInventory.Init(DEST_INV_SLOTS_AMOUNT);
            DestinationInventory.OnChange += OnDestinationInventoryChanged;
            _maxHp = StrengthPoints;
            _processStatus = new ItemProcessStatus();
            _processStatus.SkipPrice = 0;
            // The full price applies to a plant just planted, and it falls in step with the growth
            // time left.
            _processStatus.FullSkipPrice = 200;
            StopAction();
            StrengthPoints = _maxHp;
            _isInitialized = true;
        }

        /// <summary>
        /// A new seed is refused while a plant is still growing.
        /// </summary>
        public void StartAction()
        {
            if (_processStatus.OnProgress)
            {
                return;
            }
            PlantSeed();
        }

        public void StopAction()
        {
        }

        /// <summary>
        /// The price is set by RefreshGrowTime. For a 10-hour plant planted 2.5 hours ago it is
        /// ceil(200 × 7.5 / 10) = 150. Nothing happens when the player has less money or when no
        /// plant is growing.
        /// </summary>
        public void SkipIteration()
        {
            if (_processStatus.ItemProcessing != null && _processStatus.SkipPrice > 0)
            {
                int amount = _gameManager.GameMoney.GetMoneyAmount();
                if (amount >= _processStatus.SkipPrice)
                {
                    // WriteMoney receives the new total and the change, here a negative one.
                    _gameManager.GameMoney.WriteMoney(amount -_processStatus.SkipPrice, -_processStatus.SkipPrice);
                    foreach (GameObject go in _plantsGameObjects)
                    {
                        go.transform.localScale = CurrentPlant.EndSize;
                    }
                    FinalizeItem();
                }
            }
        }

        /// <summary>
        /// Both output slots are overwritten, whatever they held. Clearing ItemProcessing and
        /// OnProgress stops both skipping and growth refreshes.
        /// </summary>
        private void FinalizeItem()
        {
            _processStatus.OnProgress = false;
            _gameManager.LevelManager.Player.PlayerStatsController.Ratings.PlayerFarmed += 1;
            DestinationInventory.Slots[0].PlacedItem = ItemHolderFactory.GetItem(CurrentPlant.FinalItemName, CurrentPlant.FinalItemAmount, 1.0f);
            DestinationInventory.Slots[1].PlacedItem = ItemHolderFactory.GetItem(CurrentPlant.SeedItemName, 1, 1.0f);
            IsGrowUpFinished = true;
            _processStatus.ItemProcessing = null;
            if (_panel != null)
            {
                _panel.Refresh();
            }
        }

        /// <summary>
        /// The bed is removed from the manager's list before it is destroyed. OnDestroy then
        /// detaches the inventory handler.
        /// </summary>
        private void SelfDestroy()
        {
            _gameManager.LevelManager.FarmingManager.RemoveGardenBed(this);
            Destroy(gameObject);
        }

        private void OnDestroy()
        {
            UnsubscribeDestinationInventoryChangeEvent();
        }

        private void UnsubscribeDestinationInventoryChangeEvent()
        {
            if (DestinationInventory != null)
            {
                DestinationInventory.OnChange -= OnDestinationInventoryChanged;
            }
        }

        /// <summary>
        /// The handler does nothing while a plant is growing. Once the harvest item count in the
        /// output drops to 0, the meshes are destroyed and CurrentPlant becomes null, so a leftover
        /// seed in slot 1 does not keep the plant.
        /// </summary>
        private void OnDestinationInventoryChanged()
        {
            if (_processStatus.OnProgress || CurrentPlant == null)
            {
                return;
            }
            int currentPlantAmount = DestinationInventory.GetAmountResourceByName(CurrentPlant.FinalItemName);
            if (currentPlantAmount == 0)
            {
                foreach (GameObject go in _plantsGameObjects)
                {
                    Destroy(go);
                }
                _plantsGameObjects.Clear();
                CurrentPlant = null;
            }
        }

        public ItemProcessStatus GetWorkStatus()
        {
            return _processStatus;
        }

        /// <summary>
        /// The plant name must be a key in PlantTemplates, or the indexer throws. Passing growUp as
        /// true, for a restored finished crop, spawns the meshes at their end size but starts no
        /// timer.
        /// </summary>
        public void AddPlantByName(string plantName, DateTime plantTime, bool growUp = false)
        {
            PlantTime = plantTime;
            GameObject plant = _gameManager.LevelManager.FarmingManager.GetPlantByName(plantName);
            PlantModel plantModel = ModelsManager.ModelsData.PlantTemplates[plantName];
            CurrentPlant = plantModel;
            // The meshes of a finished crop still waiting in the output slots make way for the new
            // plant.
            foreach (GameObject go in _plantsGameObjects)
            {
                Destroy(go);
            }
            _plantsGameObjects.Clear();
            // A single plant gets one mesh at the central place. Otherwise one mesh is placed
            // under each entry in PlantPlaces.
            if (plantModel.IsSingle)
            {
                GameObject newGo = Instantiate(plant);
                newGo.transform.parent = PlantPlaceCentral.transform;
                newGo.transform.localPosition = Vector3.zero;
                newGo.transform.localScale = growUp ? plantModel.EndSize : Vector3.one;
                // The integer Random.Range excludes 360, so the yaw is a whole number of degrees
                // from 0 to 359.
                newGo.transform.rotation = Quaternion.Euler(0.0f, UnityEngine.Random.Range(0, 360), 0.0f);
                _plantsGameObjects.Add(newGo);
            }
            else
            {
                foreach(GameObject go in PlantPlaces)
                {
                    GameObject newGo = Instantiate(plant);
                    newGo.transform.parent = go.transform;
                    newGo.transform.localPosition = Vector3.zero;
                    newGo.transform.localScale = growUp ? plantModel.EndSize : Vector3.one;
                    newGo.transform.rotation = Quaternion.Euler(0.0f, 
                        UnityEngine.Random.Range(0, 360), 0.0f);
                    _plantsGameObjects.Add(newGo);
                }
            }
            if (!growUp)
            {
                // FullResourceConversionTime is in seconds, so HoursToGrow 2 gives 7200. The
                // immediate RefreshGrowTime call replaces the unit scale set above, and it
                // finishes at once a plant whose restored start time is already past its grow
                // time.
                FinishGrowTime = PlantTime.AddHours(plantModel.HoursToGrow);
                _processStatus.ItemProcessing = ModelsManager.ModelsData.AllItems[CurrentPlant.FinalItemName];
                _processStatus.CurrentResourceConversionTime = 0;
                _processStatus.FullResourceConversionTime = plantModel.HoursToGrow * 3600.0f;
                _processStatus.OnProgress = true;
                RefreshGrowTime();
            }
        }

        /// <summary>
        /// Growth is measured from PlantTime against the clock, not from accumulated frames, so
        /// time spent outside the game also counts.
        /// </summary>
        public void RefreshGrowTime()
        {
            if (!_processStatus.OnProgress)
            {
                return;
            }
            TimeSpan timeDiff = DateTime.Now.Subtract(PlantTime);
            _processStatus.CurrentResourceConversionTime = (float)timeDiff.TotalSeconds;
            _processStatus.SkipPrice = (int)Mathf.Ceil(_processStatus.FullSkipPrice * ((_processStatus.FullResourceConversionTime - _processStatus.CurrentResourceConversionTime)/ _processStatus.FullResourceConversionTime));
            // The fraction of growth elapsed. For a 2-hour plant after 30 minutes it is 30 / 120 =
            // 0.25, so the scale is StartSize + 0.25 × (EndSize - StartSize).
            float coeff = (float)timeDiff.TotalMinutes / (CurrentPlant.HoursToGrow * 60);
            if (coeff <= 1.0f)
            {
                Vector3 currentScale = CurrentPlant.StartSize + ((CurrentPlant.EndSize - CurrentPlant.StartSize) * coeff);
                foreach (GameObject go in _plantsGameObjects)
                {
                    go.transform.localScale = currentScale;
                }
                // If the elapsed time falls back inside the growth window, a finished flag is
                // cleared again.
                if (IsGrowUpFinished)
                {
                    IsGrowUpFinished = false;
                }
            }
            else if (!IsGrowUpFinished)
            {
                FinalizeItem();
            }
        }
        
        public bool Use(PlayerViewController pvc = null)
        {
            PlayerViewController playerController = _gameManager.LevelManager.Player;
            // The returned panel is kept so that FinalizeItem can refresh it while it is open.
            _panel = playerController.PlayerUiController.GameScreenView.PlayerPanel.ShowWithParams(new Dictionary<string, object>()
            {
                { "item_convert_panel", "GardenBedPanel" },
                { "startable_object", this }
            }) as GardenBedPanel;
            _panel.SetInventories(null, SourceInventory, DestinationInventory);
            SourceInventory.ChangedAndNeedsRefresh = true;
            DestinationInventory.ChangedAndNeedsRefresh = true;
            _panel.Refresh();
            return true;
        }

        /// <summary>
        /// A seed is only planted when input slot 0 holds an ItemSeed with an amount above 0. One
        /// seed is used, and the slot is emptied when the last one goes.
        /// </summary>
        public void PlantSeed()
        {
            var sourceInvSlot = SourceInventory.Slots[0];
            if (sourceInvSlot.PlacedItem != null && sourceInvSlot.PlacedItem.Item is ItemSeed
                && sourceInvSlot.PlacedItem.Amount > 0)
            {
                ItemSeed item = sourceInvSlot.PlacedItem.Item as ItemSeed;
                AddPlantByName(item.BasePlant, DateTime.Now);
                sourceInvSlot.PlacedItem.Amount -= 1;
                if(sourceInvSlot.PlacedItem.Amount <= 0)
                {
                    SourceInventory.Slots[0].PlacedItem = null;
                }
            }
        }

        public bool IsUsing()
        {
            return false; //Dummy
        }

        private void Update()
        {
            _updateTimer -= Time.deltaTime;
            if (_updateTimer <= 0)
            {
                _updateTimer = 2.0f;
                RefreshGrowTime();
            }
        }

        #region IHitable implementation

        public void Hit(ItemBase item, float damageCoeff)
        {
            // Damage is the item's DamagePoints times the coefficient. 20 points at 1.5 takes a
            // strength of 100 down to 70.
            StrengthPoints -= item.DamagePoints * damageCoeff;
            if (StrengthPoints <= 0)
            {
                SelfDestroy();
            }
        }
        public MaterialType GetMaterialType()
        {
            return MaterialType.Meat;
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

        #endregion

        #region IInventoryThing implementation

        public List<Inventory> GetInventoryList()
        {
            var list = new List<Inventory>();
            list.Add(SourceInventory);
            list.Add(DestinationInventory);
            return list;
        }

        /// <summary>
        /// Index 0 replaces the input. Index 1 fills the output: a saved output with fewer than 2
        /// slots has its slots copied into the current 2-slot inventory, and a larger one replaces
        /// it. The handler is detached first and attached again after, so the inventory now in use
        /// has it exactly once.
        /// </summary>
        public void SetInventoryList(List<Inventory> inventoryList)
        {
            if (inventoryList != null)
            {
                if (inventoryList.Count > 0)
                {
                    SourceInventory = inventoryList[0];
                }
                if (inventoryList.Count > 1)
                {
                    UnsubscribeDestinationInventoryChangeEvent();
                    Inventory inventory = inventoryList[1];
                    if (inventory.MaxSlotsAmount < DEST_INV_SLOTS_AMOUNT)
                    {
                        for (int i = 0; i < inventory.MaxSlotsAmount; i++)
                        {
                            DestinationInventory.Slots[i] = inventory.Slots[i];
                        }
                    }
                    else
                    {
                        DestinationInventory = inventoryList[1];
                    }
                    DestinationInventory.OnChange += OnDestinationInventoryChanged;
                }
            }
        }

        #endregion

        public GardenBedSaveModel GetModel()
        {
            Transform t = transform;
            var model = new GardenBedSaveModel();
            // An empty plant name is saved when no plant is set, and FarmingManager skips planting
            // for that value on load.
            model.CurrentPlant = CurrentPlant == null ? string.Empty : CurrentPlant.PlantName;
            model.StartTime = PlantTime;
            model.GrowUp = IsGrowUpFinished;
            model.BaseItemName = BaseItemName;
            model.Position = t.position;
            // The world position is saved, and the local Euler angles serve as the rotation,
            // matching how PlaceGardenBed applies them to an unparented bed.
            model.Rotation = t.localEulerAngles;
            model.InventoryList = new InventoryBaseListSaveModel(GetInventoryList());
            return model;
        }
    }

    /// <summary>
    /// Plant settings read from JSON, stored in ModelsData.PlantTemplates under the plant's name.
    /// </summary>
    public class PlantModel
    {
        public string PlantName;
        public string LocalizedPlantName;
        public bool IsSingle;
        public Vector3 StartSize;
        public Vector3 EndSize;
        public float HoursToGrow;
        public string SeedItemName;
        public string FinalItemName;
        public int FinalItemAmount;

        public PlantModel(JSONObject json, string plantName)
        {
            PlantName = plantName;
            LocalizedPlantName = json.GetField("localized_name").str;
            IsSingle = json.GetField("is_single").b;
            StartSize = MyJsonHelper.GetVector3Field(json, "start_size");
            EndSize = MyJsonHelper.GetVector3Field(json, "end_size");
            HoursToGrow = json.GetField("hours_to_grow").n;
            SeedItemName = json.GetField("seed_item_name").str;
            FinalItemName = json.GetField("final_item_name").str;
            // The cast drops any fractional part of the JSON number, so 2.9 gives 2.
            FinalItemAmount = (int)json.GetField("final_item_amount").n;
        }
    }
}
