/*
 * Runs a wood-fired oven. One unit of wood at a time, taken from a one-slot fuel inventory, keeps
 * the oven lit. While it is lit, the four source slots are matched against oven and campfire
 * recipes. The first recipe that fits is consumed and, after a timed conversion, its result goes
 * to a two-slot destination inventory. Init must run first, because it builds the inventories, the
 * shared ItemProcessStatus and the recipe list that Update, StartAction and the panel use. Update
 * advances both timers each frame, finishes items, chains the next recipe, and refuels or shuts
 * down when the wood runs out.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels;
using Assets.Scripts.UI.GameUi.GameInventory;
using Assets.Scripts.UI.GameUi.Recipes;
using System;
using System.Collections.Generic;
using System.Linq;
using Object = UnityEngine.Object;
using ModelsManager = Assets.Scripts.Controllers.MainManagers.ModelsManager;

namespace Assets.Scripts.Models.Interactive
{
    /// <summary>
    /// Timer and item state for one conversion station, shared by reference: GetWorkStatus hands
    /// out the live object and the owner's Update changes it every frame. Times are in seconds,
    /// accumulated from Time.deltaTime.
    /// </summary>
    public class ItemProcessStatus
    {
        /// <summary>
        /// Fuel unit currently burning; null means nothing is lit.
        /// </summary>
        public ItemBase ItemFuel;
        /// <summary>
        /// Item type being produced; null when idle. SkipIteration and the conversion timer only
        /// act while this is set.
        /// </summary>
        public ItemBase ItemProcessing;

        /// <summary>
        /// Coin cost of skipping a whole conversion; SkipPrice is this value scaled by the fraction
        /// of conversion time still remaining.
        /// </summary>
        public int FullSkipPrice;
        public int SkipPrice;

        public float FullFuelBurnTime;
        public float CurrentFuelBurnTime;

        public float FullResourceConversionTime;
        public float CurrentResourceConversionTime;

        /// <summary>
        /// True while the station counts time; Update does nothing else while this is false.
        /// </summary>
        public bool OnProgress = false;

        /// <summary>
        /// Items are stored by their first name so that RestoreFromModel can look them up in the
        /// item pool; a null item becomes a null name. Neither skip price is written.
        /// </summary>
        public ItemProcessingSaveModel GetSaveModel()
        {
            ItemProcessingSaveModel saveModel = new ItemProcessingSaveModel();
            saveModel.ItemFuel = ItemFuel != null ? ItemFuel.Names[0] : null;
            saveModel.ItemProcessing = ItemProcessing != null ? ItemProcessing.Names[0] : null;
            saveModel.CurrentFuelBurnTime = CurrentFuelBurnTime;
            saveModel.FullFuelBurnTime = FullFuelBurnTime;
            saveModel.CurrentResourceConversionTime = CurrentResourceConversionTime;
            saveModel.FullResourceConversionTime = FullResourceConversionTime;
            saveModel.OnProgress = OnProgress;
            return saveModel;
        }

        /// <summary>
        /// A null or empty name leaves whatever item the field already holds instead of clearing
        /// it; the timers and OnProgress are always overwritten.
        /// </summary>
        public void RestoreFromModel(ItemProcessingSaveModel saveModel)
        {
            if (!String.IsNullOrEmpty(saveModel.ItemProcessing))
            {
                ItemProcessing = FactoryManager.ItemBasePool.GetItem(saveModel.ItemProcessing);
            }
            if (!String.IsNullOrEmpty(saveModel.ItemFuel))
            {
                ItemFuel = FactoryManager.ItemBasePool.GetItem(saveModel.ItemFuel);
            }
            CurrentFuelBurnTime = saveModel.CurrentFuelBurnTime;
            FullFuelBurnTime = saveModel.FullFuelBurnTime;
            CurrentResourceConversionTime = saveModel.CurrentResourceConversionTime;
            FullResourceConversionTime = saveModel.FullResourceConversionTime;
            OnProgress = saveModel.OnProgress;
        }
    }

    public class OvenInteractive : UnityEngine.MonoBehaviour, IInitializable, IBaseInteractive, IHitable, IInventoryThing, IMoveable, IStartable
    {
        public UnityEngine.GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }
        /// <summary>
        /// These visuals and the sound are switched together by ActivateBurnEffect and StopAction;
        /// only AudioSource is checked for null, the other four are used directly.
        /// </summary>
        public UnityEngine.ParticleSystem SmokeParticles;
        public UnityEngine.GameObject LightGameObject;
        public UnityEngine.GameObject WoodGameObject;
        public UnityEngine.GameObject SaucepanGameObject;
        public UnityEngine.AudioSource AudioSource;

        /// <summary>
        /// Created in Init or replaced by SetInventoryList; GetInventoryList returns them in this
        /// order.
        /// </summary>
        public Inventory FuelInventory;
        public Inventory SourceInventory;
        public Inventory DestinationInventory;

        /// <summary>
        /// Current health, set in the inspector; Hit lowers it and the oven is removed once it
        /// reaches zero or less.
        /// </summary>
        public float StrengthPoints;
        private float _maxHp;

        private UnityEngine.Transform _oldParentTransform;
        private GameManager _gameManager;
        private OvenPanel _panel;
        /// <summary>
        /// Created in Init and never replaced, so the reference returned by GetWorkStatus stays
        /// valid for the object's life.
        /// </summary>
        private ItemProcessStatus _processStatus;

        private const int FUEL_INV_SLOTS_AMOUNT = 1;
        private const int SOURCE_INV_SLOTS_AMOUNT = 4;
        private const int DEST_INV_SLOTS_AMOUNT = 2;

        /// <summary>
        /// Keeps Update idle before Init, since the status object does not exist until then.
        /// </summary>
        private bool _isInitialized = false;

        private List<ConversionRecipe> _ovenRecipes;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;

            MainGameObject = gameObject;

            FuelInventory = new Inventory();
            SourceInventory = new Inventory();
            DestinationInventory = new Inventory();

            FuelInventory.Init(FUEL_INV_SLOTS_AMOUNT);
            SourceInventory.Init(SOURCE_INV_SLOTS_AMOUNT);
            DestinationInventory.Init(DEST_INV_SLOTS_AMOUNT);

            // The strength set in the inspector at Init becomes the maximum that GetMaxHp reports.
            _maxHp = StrengthPoints;
            // 20 seconds of burning per wood unit, 120 seconds per conversion, and a 10-coin skip
            // price at the start of a conversion.
            _processStatus = new ItemProcessStatus
            {
                FullFuelBurnTime = 20,
                FullResourceConversionTime = 120,
                SkipPrice = 0,
                FullSkipPrice = 10
            };
            GetOvenRecipes();
            // Puts the fire visuals and sound in their off state and clears OnProgress before the
            // first frame.
            StopAction();
            _isInitialized = true;
        }

        /// <summary>
        /// Does nothing while already running. Otherwise it tries to take one wood; without fuel
        /// the oven stays off and no recipe is started. With fuel it lights up and starts the first
        /// matching recipe if one fits. It sets OnProgress even when no recipe matched, so the fuel
        /// burns either way.
        /// </summary>
        public void StartAction()
        {
            if (_processStatus.OnProgress)
            {
                return;
            }
            GetSomeFuel();
            if (_processStatus.ItemFuel != null)
            {
                ActivateBurnEffect();
                ProcessSourceItem();
                _processStatus.OnProgress = true;
            }
        }

        /// <summary>
        /// Pays SkipPrice and finishes the current item at once. Nothing happens when no item is in
        /// progress, when the price has dropped to zero, or when the player has fewer coins than
        /// the price. Example: 12 coins and a price of 8 write a balance of 4 with a change of -8.
        /// </summary>
        public void SkipIteration()
        {
            if (_processStatus.ItemProcessing != null && _processStatus.SkipPrice > 0)
            {
                int coins = _gameManager.GameMoney.GetMoneyAmount();
                // Holding exactly the price is enough.
                if (coins >= _processStatus.SkipPrice)
                {
                    _gameManager.GameMoney.WriteMoney(coins - _processStatus.SkipPrice, -_processStatus.SkipPrice);
                    FinalizeItem();
                }
            }
        }

        /// <summary>
        /// Starts at most one conversion. Source amounts are summed per item name across all slots,
        /// then recipes are tried in list order; the first whose every ingredient is present in
        /// enough quantity wins. Its ingredients are removed from the source inventory and its
        /// result becomes ItemProcessing. Example: slots holding 3 and 2 of the same item give a
        /// total of 5, so a recipe needing 4 matches even though no single slot has 4.
        /// </summary>
        private void ProcessSourceItem()
        {
            if (_processStatus.ItemProcessing != null)
            {
                return;
            }

            Dictionary<string, int> slotItemsData = new Dictionary<string, int>();
            foreach (InventorySlot slot in SourceInventory.Slots)
            {
                ItemHolder itemHolder = slot.PlacedItem;
                if (itemHolder != null && itemHolder.Amount > 0)
                {
                    ItemBase itemData = itemHolder.Item;
                    int amount = itemHolder.Amount;

                    // Removing and re-adding the entry keeps one entry per name that holds the
                    // running total.
                    if (slotItemsData.ContainsKey(itemData.Names[0]))
                    {
                        amount += slotItemsData[itemData.Names[0]];
                        slotItemsData.Remove(itemData.Names[0]);
                    }
                    slotItemsData.Add(itemData.Names[0], amount);
                }
            }

            foreach (ConversionRecipe recipe in _ovenRecipes)
            {
                // A recipe with more distinct ingredients than there are distinct source items
                // cannot match, so it is skipped before the per-ingredient check.
                if (recipe.Ingredients.Count > slotItemsData.Count)
                {
                    continue;
                }

                bool canContinue = true;
                foreach (KeyValuePair<string, int> recipeIngredient in recipe.Ingredients)
                {
                    if (!slotItemsData.ContainsKey(recipeIngredient.Key) || slotItemsData[recipeIngredient.Key] < recipeIngredient.Value)
                    {
                        canContinue = false;
                        break;
                    }
                }

                if (canContinue)
                {
                    // The result comes from the global item table by the recipe's result name, and
                    // the conversion timer restarts from zero.
                    _processStatus.ItemProcessing = ModelsManager.ModelsData.AllItems[recipe.ResultName];
                    _processStatus.CurrentResourceConversionTime = 0;

                    foreach (KeyValuePair<string, int> recipeIngredient in recipe.Ingredients)
                    {
                        SourceInventory.RemoveAmountResourceByName(recipeIngredient.Key, recipeIngredient.Value);
                    }

                    // Only the first matching recipe is consumed per call; FinalizeItem calls this
                    // again to chain the next one.
                    break;
                }
            }
        }

        public ItemProcessStatus GetWorkStatus()
        {
            return _processStatus;
        }

        /// <summary>
        /// Each frame while running, the fuel timer always advances. The conversion timer and skip
        /// price advance only while an item is processing, so fuel keeps burning even with nothing
        /// to convert.
        /// </summary>
        private void Update()
        {
            if (!_isInitialized)
            {
                return;
            }

            if (_processStatus.OnProgress)
            {
                float delta = UnityEngine.Time.deltaTime;
                _processStatus.CurrentFuelBurnTime += delta;
                if (_processStatus.ItemProcessing != null)
                {
                    _processStatus.CurrentResourceConversionTime += delta;
                    // The skip price falls linearly with the remaining time and is rounded up, so
                    // it stays at least 1 until completion. Example: 30 of 120 seconds done gives
                    // ceil(10 × 90/120) = ceil(7.5) = 8; at 119.5 seconds it is ceil(0.04) = 1.
                    _processStatus.SkipPrice = UnityEngine.Mathf.CeilToInt((_processStatus.FullSkipPrice) * ((_processStatus.FullResourceConversionTime - _processStatus.CurrentResourceConversionTime) / _processStatus.FullResourceConversionTime));

                    // Completion moves the item to the destination inventory and immediately tries
                    // the next recipe through FinalizeItem.
                    if (_processStatus.CurrentResourceConversionTime >= _processStatus.FullResourceConversionTime)
                    {
                        FinalizeItem();
                    }
                }

                // When a wood unit has burned out, the next one is taken from the fuel inventory.
                // If none is left, the oven shuts down and the panel is refreshed, leaving any
                // unfinished item and its elapsed time in place.
                if (_processStatus.CurrentFuelBurnTime >= _processStatus.FullFuelBurnTime)
                {
                    _processStatus.CurrentFuelBurnTime = 0;
                    _processStatus.ItemFuel = null;
                    GetSomeFuel();
                    if (_processStatus.ItemFuel == null)
                    {
                        StopAction();
                        if (_panel != null)
                        {
                            _panel.Refresh();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Puts the finished item in the destination inventory, clears the processing state and
        /// tries to start the next recipe from the remaining source items. Called both when the
        /// timer completes and from SkipIteration.
        /// </summary>
        private void FinalizeItem()
        {
            PlaceResult(FactoryManager.ItemHolderFactory.GetItem(_processStatus.ItemProcessing.Names[0], 1, 1));
            _processStatus.ItemProcessing = null;
            _processStatus.CurrentResourceConversionTime = 0;
            ProcessSourceItem();
            if (_panel != null)
            {
                _panel.Refresh();
            }
        }

        /// <summary>
        /// Clears the running flag and turns off every burn visual and the sound; the fuel item,
        /// the item in progress and both timers are left unchanged.
        /// </summary>
        public void StopAction()
        {
            _processStatus.OnProgress = false;
            SmokeParticles.Stop();
            LightGameObject.SetActive(false);
            SaucepanGameObject.SetActive(false);
            WoodGameObject.SetActive(false);
            if (AudioSource != null)
            {
                AudioSource.Stop();
            }
        }

        /// <summary>
        /// Opens the oven panel for the level's player, passing this object as the startable
        /// target, and binds the three inventories to it. The help handler is removed before it is
        /// added, so repeated calls leave one subscription.
        /// </summary>
        public bool Use(PlayerViewController pvc = null)
        {
            PlayerViewController player = _gameManager.LevelManager.Player;
            _panel = player.PlayerUiController.GameScreenView.PlayerPanel.ShowWithParams(new Dictionary<string, object> {
                {"item_convert_panel", "OvenPanel"},
                {"startable_object", this}
            }) as OvenPanel;
            _panel.SetInventories(FuelInventory, SourceInventory, DestinationInventory);
            _panel.OnHelpCliked -= ShowHelpRecipeDialog;
            _panel.OnHelpCliked += ShowHelpRecipeDialog;
            SourceInventory.ChangedAndNeedsRefresh = true;
            DestinationInventory.ChangedAndNeedsRefresh = true;
            _panel.Refresh();

            return true;
        }

        /// <summary>
        /// Damage is the item's DamagePoints times the coefficient. Example: 50 strength, 10 damage
        /// and a coefficient of 1.5 leave 35; reaching zero or less removes the oven from the
        /// world.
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

        /// <summary>
        /// Detaches the help handler that Use attached to the last panel opened.
        /// </summary>
        private void OnDestroy()
        {
            if (_panel != null)
            {
                _panel.OnHelpCliked -= ShowHelpRecipeDialog;
            }
        }

        /// <summary>
        /// Returns fuel, source and destination in that order; SetInventoryList reads the same
        /// order.
        /// </summary>
        public List<Inventory> GetInventoryList()
        {
            List<Inventory> inventoryList = new List<Inventory>();
            inventoryList.Add(FuelInventory);
            inventoryList.Add(SourceInventory);
            inventoryList.Add(DestinationInventory);
            return inventoryList;
        }

        /// <summary>
        /// A null or empty list is ignored; any other list is read at indexes 0 to 2, so it must
        /// hold all three inventories.
        /// </summary>
        public void SetInventoryList(List<Inventory> inventoryList)
        {
            if (inventoryList != null && inventoryList.Count > 0)
            {
                FuelInventory = inventoryList[0];
                SourceInventory = inventoryList[1];
                DestinationInventory = inventoryList[2];
            }
        }

        /// <summary>
        /// Parents the oven to the player's carry point with zero local offset and rotation, and
        /// remembers the old parent for Place. A kinematic rigidbody keeps physics from moving it
        /// while carried; a Rigidbody on the same object is required.
        /// </summary>
        public bool Grab(PlayerViewController player)
        {
            _oldParentTransform = transform.parent;
            transform.parent = player.WorldInteractionController.CarryObjectPoint.transform;
            transform.localPosition = UnityEngine.Vector3.zero;
            transform.localRotation = UnityEngine.Quaternion.identity;
            GetComponent<UnityEngine.Rigidbody>().isKinematic = true;
            return true;
        }

        /// <summary>
        /// Reattaches to the parent saved by Grab, keeping the current world position, and hands
        /// the body back to physics.
        /// </summary>
        public bool Place()
        {
            transform.parent = _oldParentTransform;
            GetComponent<UnityEngine.Rigidbody>().isKinematic = false;
            return true;
        }

        /// <summary>
        /// Shows the recipe list dialog filled with the same recipes that ProcessSourceItem matches
        /// against.
        /// </summary>
        private void ShowHelpRecipeDialog()
        {
            UiRecipesListView view = _gameManager.DisplayManager.ShowDialogView("RecipesListDialogView", null) as UiRecipesListView;
            view.ShowRecipes(_ovenRecipes);
        }

        /// <summary>
        /// Only the item named wood counts as fuel, and one unit is consumed per burn period. Does
        /// nothing while fuel is still burning; when no wood is left, ItemFuel stays null, which
        /// callers read as out of fuel.
        /// </summary>
        private void GetSomeFuel()
        {
            if (_processStatus.ItemFuel != null)
            {
                return;
            }

            bool woodConsumed = FuelInventory.RemoveAmountResourceByName("wood", 1);
            if (woodConsumed)
            {
                _processStatus.ItemFuel = FactoryManager.ItemBasePool.GetItem("wood");
                _processStatus.CurrentFuelBurnTime = 0;
                if (_panel != null)
                {
                    _panel.Refresh();
                }
                ActivateBurnEffect();
            }
        }

        private void ActivateBurnEffect()
        {
            SmokeParticles.Play();
            LightGameObject.SetActive(true);
            WoodGameObject.SetActive(true);
            SaucepanGameObject.SetActive(true);
            if (AudioSource != null)
            {
                AudioSource.Play();
            }
        }

        private void PlaceResult(ItemHolder itemHolder)
        {
            DestinationInventory.Add(itemHolder);
        }

        private void SelfDestroy()
        {
            _gameManager.LevelManager.WorldObjectsCreator.RemoveGroundPlacementObject(this);
        }

        /// <summary>
        /// Collects both oven and campfire recipes from the global recipe table. Their order
        /// follows the table's enumeration and decides which recipe wins when several fit.
        /// </summary>
        private void GetOvenRecipes()
        {
            _ovenRecipes = new List<ConversionRecipe>();
            foreach (KeyValuePair<string, ConversionRecipe> recipe in ModelsManager.ModelsData.ConversionRecipe)
            {
                if (recipe.Value.Type == ConversionRecipe.RecipeType.Oven || recipe.Value.Type == ConversionRecipe.RecipeType.Campfire)
                {
                    _ovenRecipes.Add(recipe.Value);
                }
            }
        }
    }
}
