/*
 * Runs an electric oven that turns items in a four-slot source inventory into results in a
 * two-slot destination inventory, using oven and campfire conversion recipes. Power comes from the
 * required consumer component. Its OnStateChanged event reaches ConsumerStateChanged, which picks
 * a recipe and sets the shared progress flag. Update then advances the conversion timer every
 * frame while that flag is set. FinalizeItem delivers one result and immediately looks for the
 * next recipe, so items are processed in a chain until no recipe matches. The oven also takes
 * damage, can be carried and placed, and exposes both inventories as a list for saving. Init must
 * run first, because Update does nothing until it finishes.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Interactive.Electricity.Base;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.Models.SaveModels;
using Assets.Scripts.UI.GameUi.GameInventory;
using Assets.Scripts.UI.GameUi.Recipes;
using UnityEngine;
using ModelsManager = Assets.Scripts.Controllers.MainManagers.ModelsManager;

namespace Assets.Scripts.Models.Interactive
{
    [RequireComponent(typeof(ElectricSwitchableConsumerComponent))]
    public class ElectricOvenInteractive : MonoBehaviour, IInitializable, IBaseInteractive, IHitable, IInventoryThing, IMoveable, IStartable
    {
        /// <summary>
        /// Both inventories are replaced in Init and again by SetInventoryList, always in the order
        /// source then destination.
        /// </summary>
        public Inventory SourceInventory;
        public Inventory DestinationInventory;
        public ElectricSwitchableConsumerComponent ElectricSwitchableConsumerComponent;

        public float StrengthPoints;
        public Renderer ButtonRenderer;
        public int MaterialIndex;
        public Color EnabledButtonColor = Color.green;
        public Color DisabledButtonColor = Color.gray;

        /// <summary>
        /// Holds the StrengthPoints value captured in Init, or the value given to SetMaxHp. Hit
        /// lowers only StrengthPoints, never this.
        /// </summary>
        private float _maxHp;

        /// <summary>
        /// Set by Grab and restored by Place, so a carried oven returns to the parent it had before
        /// it was picked up.
        /// </summary>
        private Transform _oldParentTransform;

        private GameManager _gameManager;
        private ElectricOvenPanel _panel;

        /// <summary>
        /// One progress record shared by every step. Update advances it, ProcessSourceItem and
        /// FinalizeItem start and end items, ConsumerStateChanged sets OnProgress, and
        /// GetWorkStatus hands out this same object.
        /// </summary>
        private ItemProcessStatus _processStatus;

        private List<ConversionRecipe> _ovenRecipes;

        private const int SOURCE_INV_SLOTS_AMOUNT = 4;
        private const int DEST_INV_SLOTS_AMOUNT = 2;
        private bool _isInitialized;


        #region IBaseInteractive

        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }

        #endregion


        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            MainGameObject = gameObject;
            SourceInventory = new Inventory();
            DestinationInventory = new Inventory();
            SourceInventory.Init(SOURCE_INV_SLOTS_AMOUNT);
            DestinationInventory.Init(DEST_INV_SLOTS_AMOUNT);
            _maxHp = StrengthPoints;
            // Update adds Time.deltaTime to these times, so they are in seconds. Here only
            // FullResourceConversionTime and FullSkipPrice are read.
            _processStatus = new ItemProcessStatus
            {
                FullFuelBurnTime = 20,
                FullResourceConversionTime = 120,
                SkipPrice = 0,
                FullSkipPrice = 10
            };
            GetOvenRecipes();
            // Power is switched off before ConsumerStateChanged is subscribed, so any state change
            // raised during this call does not reach this oven.
            StopAction();
            ElectricSwitchableConsumerComponent.ElectricConsumer.OnStateChanged += ConsumerStateChanged;
            _isInitialized = true;
        }


        private void Update()
        {
            if (!_isInitialized) return;
            if (_processStatus.OnProgress)
            {
                float time = Time.deltaTime;
                // The fuel time only grows here; nothing in this class reads it.
                _processStatus.CurrentFuelBurnTime += time;
                if (_processStatus.ItemProcessing != null) //Печка работает:
                {
                    _processStatus.CurrentResourceConversionTime += time;
                    // The skip price falls with the remaining time and is rounded up. At 30 s of
                    // 120 with FullSkipPrice 10, it is ceil(10 × 90 / 120) = ceil(7.5) = 8. It
                    // stays at least 1 until the full time is reached.
                    _processStatus.SkipPrice = Mathf.CeilToInt(_processStatus.FullSkipPrice *
                                                               ((_processStatus.FullResourceConversionTime -
                                                                 _processStatus.CurrentResourceConversionTime) /
                                                                _processStatus.FullResourceConversionTime));
                    if (_processStatus.CurrentResourceConversionTime >= _processStatus.FullResourceConversionTime)
                    {
                        FinalizeItem();
                    }
                }
            }
        }

        private void OnDestroy()
        {
            // Both handlers are removed so the panel and the consumer stop calling back into a
            // destroyed oven.
            if (_panel != null)
            {
                _panel.OnHelpCliked -= ShowHelpRecipeDialog;
            }

            if (ElectricSwitchableConsumerComponent != null && ElectricSwitchableConsumerComponent.ElectricConsumer != null)
            {
                ElectricSwitchableConsumerComponent.ElectricConsumer.OnStateChanged -= ConsumerStateChanged;
            }
        }

        public void StartAction()
        {
            // If the oven is already running, nothing happens. Otherwise the switch change comes
            // back through ConsumerStateChanged, and that is what actually starts processing.
            if (_processStatus.OnProgress)
            {
                return;
            }
            ElectricSwitchableConsumerComponent.ElectricSwitch.Switch(true, true);
        }

        public void StopAction()
        {
            ElectricSwitchableConsumerComponent.ElectricSwitch.Switch(false, true);
        }

        /// <summary>
        /// Paying finishes the current item at once. The balance must be at least the price, so
        /// holding exactly the price is enough. WriteMoney gets the new total and the negative
        /// change.
        /// </summary>
        public void SkipIteration()
        {
            if (_processStatus.ItemProcessing != null && _processStatus.SkipPrice > 0)
            {
                int gameMoneyAmount = _gameManager.GameMoney.GetMoneyAmount();
                if (gameMoneyAmount >= _processStatus.SkipPrice)
                {
                    _gameManager.GameMoney.WriteMoney(gameMoneyAmount - _processStatus.SkipPrice,
                        -_processStatus.SkipPrice);
                    FinalizeItem();
                }
            }
        }

        public ItemProcessStatus GetWorkStatus()
        {
            return _processStatus;
        }

        public bool Use(PlayerViewController pvc = null)
        {
            // The pvc argument is ignored; the panel is always opened for the level's player.
            PlayerViewController player = _gameManager.LevelManager.Player;
            _panel = player.PlayerUiController.GameScreenView.PlayerPanel.ShowWithParams(
                        new Dictionary<string, object>
                        {
                            {"item_convert_panel", "ElectricOvenPanel"},
                            {"startable_object", this}
                        }) as ElectricOvenPanel;
            if (_panel != null)
            {
                _panel.SetInventories(null, SourceInventory, DestinationInventory);
                // Removing the handler before adding it keeps exactly one subscription, even when
                // Use runs again on the same panel.
                _panel.OnHelpCliked -= ShowHelpRecipeDialog;
                _panel.OnHelpCliked += ShowHelpRecipeDialog;
                // These flags make Refresh redraw both inventories.
                SourceInventory.ChangedAndNeedsRefresh = true;
                DestinationInventory.ChangedAndNeedsRefresh = true;
                _panel.SetDataContext(ElectricSwitchableConsumerComponent);
                _panel.Refresh();
            }
            return true;
        }

        public void Hit(ItemBase item, float damageCoeff)
        {
            // Damage is DamagePoints times the coefficient. For example, 10 × 1.5 takes 15 off, so
            // 100 becomes 85; at zero or below the oven removes itself from the world.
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
        /// Both values are set, so the oven starts at full health for the new maximum.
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
            List<Inventory> list = new List<Inventory>();
            list.Add(SourceInventory);
            list.Add(DestinationInventory);
            return list;
        }

        /// <summary>
        /// Index 0 is taken as the source and index 1 as the destination, matching the order
        /// GetInventoryList produces.
        /// </summary>
        public void SetInventoryList(List<Inventory> inventoryList)
        {
            if (inventoryList != null && inventoryList.Count > 0)
            {
                SourceInventory = inventoryList[0];
                DestinationInventory = inventoryList[1];
            }
        }


        public bool Grab(PlayerViewController player)
        {
            _oldParentTransform = transform.parent;
            // The oven is attached to the player's carry point, and zeroing the local position and
            // rotation snaps it exactly onto that point.
            transform.parent = player.WorldInteractionController.CarryObjectPoint.transform;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            // A kinematic body is not moved by physics while it is carried. Place turns physics
            // back on.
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
        /// Starts a new item only when none is in progress. It totals the source inventory per item
        /// name, takes the first recipe whose ingredients are all covered, removes those
        /// ingredients, and records the result item with its time reset.
        /// </summary>
        private void ProcessSourceItem()
        {
            if (_processStatus.ItemProcessing != null)
            {
                return;
            }
            // Amounts are summed by each item's first name across slots. For example, slots
            // holding 3 A, 2 A and 1 B give {A: 5, B: 1}, so a recipe needing 4 A matches.
            Dictionary<string, int> slotsValues = new Dictionary<string, int>();
            foreach (InventorySlot slot in SourceInventory.Slots)
            {
                ItemHolder itemHolder = slot.PlacedItem;
                if (itemHolder != null && itemHolder.Amount > 0)
                {
                    ItemBase slotItem = itemHolder.Item;
                    int amount = itemHolder.Amount;
                    if (slotsValues.ContainsKey(slotItem.Names[0]))
                    {
                        amount += slotsValues[slotItem.Names[0]];
                        slotsValues.Remove(slotItem.Names[0]);
                    }
                    slotsValues.Add(slotItem.Names[0], amount);
                }
            }

            foreach (ConversionRecipe possibleRecipe in _ovenRecipes)
            {
                // A recipe that needs more distinct items than the inventory holds can never
                // match, so it is skipped early.
                if (possibleRecipe.Ingredients.Count > slotsValues.Count)
                {
                    continue;
                }

                bool canProcess = true;
                foreach (KeyValuePair<string, int> ingredient in possibleRecipe.Ingredients)
                {
                    if (!slotsValues.ContainsKey(ingredient.Key) ||
                        slotsValues[ingredient.Key] < ingredient.Value)
                    {
                        canProcess = false;
                        break;
                    }
                }

                if (canProcess)
                {
                    // Recipes are tried in list order and the first match wins. Its ResultName
                    // must exist in AllItems.
                    _processStatus.ItemProcessing = ModelsManager.ModelsData.AllItems[possibleRecipe.ResultName];
                    _processStatus.CurrentResourceConversionTime = 0;
                    foreach (KeyValuePair<string, int> ingredient in possibleRecipe.Ingredients)
                    {
                        // Ingredients are taken when the item starts, not when it finishes, so
                        // losing power mid-item does not give them back.
                        SourceInventory.RemoveAmountResourceByName(ingredient.Key, ingredient.Value);
                    }

                    break;
                }
            }
        }


        
        private void FinalizeItem()
        {
            // Exactly one result item is added to the destination. The record is then cleared and
            // the next recipe is tried at once, so processing continues without any new call to
            // StartAction.
            PlaceResult(FactoryManager.ItemHolderFactory.GetItem(_processStatus.ItemProcessing.Names[0], 1, 1));
            _processStatus.ItemProcessing = null;
            _processStatus.CurrentResourceConversionTime = 0;
            ProcessSourceItem();
            if (_panel != null)
            {
                _panel.Refresh();
            }
        }


        private void ConsumerStateChanged(bool state)
        {
            // When power turns on, a recipe is picked before OnProgress is set. When power turns
            // off, only OnProgress drops; the current item and its elapsed time are kept, so work
            // resumes where it stopped.
            if (state)
            {
                ProcessSourceItem();
            }

            _processStatus.OnProgress = state;
            ChangeButtonColor(state);
        }

        private void ShowHelpRecipeDialog()
        {
            // Opens the recipes dialog with the same oven and campfire list that ProcessSourceItem
            // uses.
            UiRecipesListView view =
                _gameManager.DisplayManager.ShowDialogView("RecipesListDialogView") as UiRecipesListView;
            view.ShowRecipes(_ovenRecipes);
        }

        private void PlaceResult(ItemHolder itemHolder)
        {
            DestinationInventory.Add(itemHolder);
        }

        private void SelfDestroy()
        {
            _gameManager.LevelManager.WorldObjectsCreator.RemoveGroundPlacementObject(this);
        }

        private void GetOvenRecipes()
        {
            // Both oven and campfire recipes are accepted, in the order of the recipe dictionary,
            // and that order decides which recipe wins in ProcessSourceItem.
            _ovenRecipes = new List<ConversionRecipe>();
            foreach (var conversionRecipe in ModelsManager.ModelsData.ConversionRecipe)
            {
                if (conversionRecipe.Value.Type == ConversionRecipe.RecipeType.Oven ||
                    conversionRecipe.Value.Type == ConversionRecipe.RecipeType.Campfire)
                {
                    _ovenRecipes.Add(conversionRecipe.Value);
                }
            }
        }

        private void ChangeButtonColor(bool state)
        {
            // The button renderer is optional. MaterialIndex chooses which of its materials gets
            // the on or off color.
            if (ButtonRenderer != null)
            {
                ButtonRenderer.materials[MaterialIndex].color = (state == true) ? EnabledButtonColor : DisabledButtonColor;
            }
        }
    }
}
