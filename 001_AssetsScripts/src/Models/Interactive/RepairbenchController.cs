/*
 * Runs a repair bench that restores one damaged handy item at a time. Putting an item in the
 * one-slot source inventory triggers OnSourceInventoryChanged, which works out a repair cost from
 * the item's crafting recipe and shows it on the panel. StartAction then charges that cost from
 * the player's own inventory, takes the item and runs a 120-second timer in Update. When the timer
 * ends, a newly built item of the same kind goes to the one-slot destination inventory and the
 * bench stops until it is started again.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.Models.Items;
using Assets.Scripts.UI.GameUi.GameInventory;
using Assets.Scripts.UI.GameUi.Recipes;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
    public class RepairbenchController : MonoBehaviour, IInitializable, IBaseInteractive, IHitable, IInventoryThing, IMoveable, IStartable
    {
        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }

        /// <summary>
        /// Created in Init or swapped by SetInventoryList; the source inventory's OnChange stays
        /// subscribed to OnSourceInventoryChanged across swaps.
        /// </summary>
        public Inventory SourceInventory;
        public Inventory DestinationInventory;

        public float StrengthPoints;
        private float _maxHp;

        private Transform _oldParentTransform;
        private GameManager _gameManager;
        private RepairbenchPanel _panel;
        private ItemProcessStatus _processStatus;

        private const int SOURCE_INV_SLOTS_AMOUNT = 1;
        private const int DEST_INV_SLOTS_AMOUNT = 1;

        private bool _isInitialized = false;

        /// <summary>
        /// Maps each ingredient name to the amount the player must pay for the item in the source
        /// slot; it is rebuilt on every source change and is empty when nothing repairable is
        /// there.
        /// </summary>
        private Dictionary<string, int> _currentRepairRecipe = new Dictionary<string, int>();

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;

            MainGameObject = gameObject;

            SourceInventory = new Inventory();
            DestinationInventory = new Inventory();

            SourceInventory.Init(SOURCE_INV_SLOTS_AMOUNT);
            DestinationInventory.Init(DEST_INV_SLOTS_AMOUNT);

            SourceInventory.OnChange += OnSourceInventoryChanged;

            _maxHp = StrengthPoints;
            // There is no fuel timer here; only the conversion time and the skip prices are used.
            _processStatus = new ItemProcessStatus
            {
                FullResourceConversionTime = 120,
                SkipPrice = 0,
                FullSkipPrice = 10
            };

            StopAction();
            _isInitialized = true;
        }

        /// <summary>
        /// Advances only the conversion timer and the skip price, using the same formula as the
        /// oven. Example: 60 of 120 seconds done gives ceil(10 × 0.5) = 5.
        /// </summary>
        private void Update()
        {
            if (!_isInitialized)
            {
                return;
            }

            if (_processStatus.OnProgress)
            {
                if (_processStatus.ItemProcessing != null)
                {
                    _processStatus.CurrentResourceConversionTime += Time.deltaTime;
                    _processStatus.SkipPrice = Mathf.CeilToInt((_processStatus.FullSkipPrice) * ((_processStatus.FullResourceConversionTime - _processStatus.CurrentResourceConversionTime) / _processStatus.FullResourceConversionTime));

                    if (_processStatus.CurrentResourceConversionTime >= _processStatus.FullResourceConversionTime)
                    {
                        FinalizeItem();
                    }
                }
            }
        }

        /// <summary>
        /// Drops the subscription so the inventory no longer calls into a destroyed bench.
        /// </summary>
        private void OnDestroy()
        {
            UnsubscribeSourceInventoryChangeEvent();
        }

        private void UnsubscribeSourceInventoryChangeEvent()
        {
            if (SourceInventory != null)
            {
                SourceInventory.OnChange -= OnSourceInventoryChanged;
            }
        }

        /// <summary>
        /// Recomputes the repair cost for slot 0. Only ItemHandy items below full condition get a
        /// cost: each crafting ingredient costs its recipe amount times the missing condition times
        /// 0.9, truncated, with a minimum of 1. Example: 10 units at condition 0.4 give (int)(10 ×
        /// 0.6 × 0.9) = 5; 5 units at 0.95 give 0, raised to 1. The panel's recipe view is cleared
        /// first, so an item that can't be repaired shows nothing.
        /// </summary>
        private void OnSourceInventoryChanged()
        {
            _currentRepairRecipe.Clear();
            if (_panel != null)
            {
                _panel.ShowRecipe(null);
            }

            ItemHolder itemHolder = SourceInventory.Slots[0].PlacedItem;
            if (itemHolder != null && itemHolder.Amount > 0)
            {
                if (itemHolder.Item is ItemHandy)
                {
                    float condition = SourceInventory.Slots[0].PlacedItem.Condition;
                    if (condition < 1)
                    {
                        List<string> ingredients = new List<string>(SourceInventory.Slots[0].PlacedItem.Item.Recipe.Keys);
                        foreach (string ingredient in ingredients)
                        {
                            _currentRepairRecipe[ingredient] = (int)(SourceInventory.Slots[0].PlacedItem.Item.Recipe[ingredient] * (1 - condition) * 0.9);
                            _currentRepairRecipe[ingredient] = _currentRepairRecipe[ingredient] != 0 ? _currentRepairRecipe[ingredient] : 1;
                        }
                        if (_panel != null)
                        {
                            _panel.ShowRecipe(_currentRepairRecipe);
                        }
                    }
                }
            }
        }

        public bool Grab(PlayerViewController player)
        {
            _oldParentTransform = transform.parent;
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

        /// <summary>
        /// Opens the repair panel with no fuel inventory, then recomputes the cost. This is needed
        /// because OnSourceInventoryChanged only pushes the recipe to a panel that already exists.
        /// </summary>
        public bool Use(PlayerViewController pvc = null)
        {
            PlayerViewController player = _gameManager.LevelManager.Player;
            _panel = player.PlayerUiController.GameScreenView.PlayerPanel.ShowWithParams(new Dictionary<string, object> {
                {"item_convert_panel", "RepairbenchPanel"},
                {"startable_object", this}
            }) as RepairbenchPanel;
            _panel.SetInventories(null, SourceInventory, DestinationInventory);
            SourceInventory.ChangedAndNeedsRefresh = true;
            DestinationInventory.ChangedAndNeedsRefresh = true;
            _panel.Refresh();
            OnSourceInventoryChanged();

            return true;
        }

        public List<Inventory> GetInventoryList()
        {
            List<Inventory> inventoryList = new List<Inventory>();
            inventoryList.Add(SourceInventory);
            inventoryList.Add(DestinationInventory);
            return inventoryList;
        }

        /// <summary>
        /// Unsubscribes from the old source before the swap and subscribes to the new one, so
        /// exactly one inventory drives the cost. The list must hold source then destination, as
        /// GetInventoryList returns them; the cost is not recomputed until the next change or Use.
        /// </summary>
        public void SetInventoryList(List<Inventory> inventoryList)
        {
            if(inventoryList != null)
            {
                UnsubscribeSourceInventoryChangeEvent();
                SourceInventory = inventoryList[0];
                DestinationInventory = inventoryList[1];
                SourceInventory.OnChange += OnSourceInventoryChanged;
            }
        }

        /// <summary>
        /// Refuses to start while running or while the destination slot still holds a finished
        /// item, so a result is never added on top of an uncollected one. OnProgress is set only
        /// when ProcessSourceItem actually took an item.
        /// </summary>
        public void StartAction()
        {
            ItemHolder destItem = DestinationInventory.Slots[0].PlacedItem;
            if (_processStatus.OnProgress || destItem != null)
            {
                return;
            }

            if (ProcessSourceItem())
            {
                _processStatus.OnProgress = true;
            }
        }

        /// <summary>
        /// Same rule as the oven: it needs an item in progress, a positive price and at least that
        /// many coins.
        /// </summary>
        public void SkipIteration()
        {
            if (_processStatus.ItemProcessing != null && _processStatus.SkipPrice > 0)
            {
                int coins = _gameManager.GameMoney.GetMoneyAmount();
                if (coins >= _processStatus.SkipPrice)
                {
                    _gameManager.GameMoney.WriteMoney(coins - _processStatus.SkipPrice, -_processStatus.SkipPrice);
                    FinalizeItem();
                }
            }
        }

        /// <summary>
        /// True when the player's inventory holds at least each amount in the current repair cost;
        /// an empty cost passes. Nothing is removed here.
        /// </summary>
        private bool ProcessResources()
        {
            foreach (var kvPair in _currentRepairRecipe)
            {
                int resCount = _gameManager.LevelManager.Player.InventoryController.PlayerInventory.GetAmountResourceByName(kvPair.Key);
                if (kvPair.Value > resCount)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Starts a repair only for a damaged ItemHandy the player can pay for. It removes each
        /// cost amount from the player's inventory, then one unit of the item from the source slot,
        /// and records the item type as ItemProcessing with the timer at zero. It returns false in
        /// every other case, including while a repair is under way, and then leaves all inventories
        /// untouched.
        /// </summary>
        private bool ProcessSourceItem()
        {
            if (_processStatus.ItemProcessing != null)
            {
                return false;
            }

            ItemHolder sourceItemHolder = SourceInventory.Slots[0].PlacedItem;
            if (sourceItemHolder != null && sourceItemHolder.Amount > 0)
            {
                if (sourceItemHolder.Item is ItemHandy)
                {
                    float condition = SourceInventory.Slots[0].PlacedItem.Condition;
                    if (condition < 1 && ProcessResources())
                    {
                        foreach (var kvPair in _currentRepairRecipe)
                        {
                            _gameManager.LevelManager.Player.InventoryController.PlayerInventory.RemoveAmountResourceByName(kvPair.Key, kvPair.Value);
                        }
                        SourceInventory.RemoveAmountResourceByName(SourceInventory.Slots[0].PlacedItem.Item.Names[0], 1);
                        // Only the item type is kept; FinalizeItem builds the result from its name
                        // rather than reusing the original holder.
                        _processStatus.ItemProcessing = sourceItemHolder.Item;
                        _processStatus.CurrentResourceConversionTime = 0;

                        return true;
                    }
                }
            }
            return false;
        }

        public ItemProcessStatus GetWorkStatus()
        {
            return _processStatus;
        }

        /// <summary>
        /// Places a new holder built from the item's name in the destination slot and clears
        /// OnProgress. Each repair therefore needs its own StartAction, unlike the oven, which
        /// chains recipes.
        /// </summary>
        private void FinalizeItem()
        {
            PlaceResult(FactoryManager.ItemHolderFactory.GetItem(_processStatus.ItemProcessing.Names[0], 1, 1));
            _processStatus.ItemProcessing = null;
            _processStatus.CurrentResourceConversionTime = 0;
            _processStatus.OnProgress = false;
            if (_panel != null)
            {
                _panel.Refresh();
            }
        }

        /// <summary>
        /// Clears only the running flag; ItemProcessing and its elapsed time stay as they are.
        /// </summary>
        public void StopAction()
        {
            _processStatus.OnProgress = false;
        }

        /// <summary>
        /// Same damage rule as the oven: DamagePoints times the coefficient, with removal at zero
        /// or less.
        /// </summary>
        public void Hit(ItemBase item, float damageCoeff)
        {
            StrengthPoints -= item.DamagePoints * damageCoeff;
            if (StrengthPoints <= 0)
            {
                SelfDestroy();
            }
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
        /// Sets both the maximum that GetMaxHp reports and the current strength.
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
