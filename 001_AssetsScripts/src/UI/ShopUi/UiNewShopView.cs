/*
 * Shop dialog that builds one paged slide screen per category, maps each category button to its
 * screen, and shows only the screen of the last clicked button. The in-app money category is built
 * when the store controller is ready, and the five item categories only in scenes with a build
 * index above 1. Buying an item checks the balance, pays, adds the items to the player's
 * inventory, saves and reports the purchase. While open, the dialog keeps the balance label
 * current through OnMoneyChanged and disables the main camera; CloseWindow undoes both and stops
 * any ad.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.ShopModels;
using Assets.Scripts.UI.UiBaseControllers;
using Assets.Scripts.UI.UiHelpScripts;
using Assets.Scripts.Controllers.World.Base;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using FactoryManager = Assets.Scripts.Models.FactoryManager;


namespace Assets.Scripts.UI.ShopUi
{
    public class UiNewShopView : UiBaseDialogView
    {
        public UILabel MoneyBalanceLabel;
        public GameObject WatchAdButton;
        public GameObject CloseWindowButton;

        public GameObject CategoriesRoot;
        public GameObject SlideScreensPrefab;

        public UIScrollView ScrollView;

        public GameObject MoneyCategoryButton;
        public GameObject MainCategoryButton;
        public GameObject BlueprintsCategoryButton;
        public GameObject ConstructionCategoryButton;
        public GameObject ElectricalCategoryButton;
        public GameObject HouseDecorCategoryButton;

        public Color SelectedCategoryColor;
        public Color NotSelectedCategoryColor;

        /// <summary>
        /// Filled by InitInappSlots and InitCategorySlots; OnCategoryButtonClicked walks it to show
        /// one screen and hide the rest, so only buttons registered here react to clicks.
        /// </summary>
        private Dictionary<GameObject, UiSlideScreenView> _linkToScreens = new Dictionary<GameObject, UiSlideScreenView>();

        protected override void OnInitialize()
        {
            GameManager.ShopManager.InAppController.InitializeCurrencyDepensiveData();

            MoneyBalanceLabel.text = GameManager.GameMoney.GetMoneyAmount().ToString();
            // The matching unsubscribe is in CloseWindow.
            GameManager.GameMoney.OnMoneyChanged += RefreshMoneyAmount;

            InitInappSlots();

            // In scenes with build index 0 or 1 there are no item categories, and
            // TurnOffCategoriesButtons also hides the money button that InitInappSlots may have
            // just registered; its screen is still created.
            if (SceneManager.GetActiveScene().buildIndex > 1)
            {
                InitItemsCategories();
            }
            else
            {
                TurnOffCategoriesButtons();
            }

            // Selects the money screen; if it was never registered, every registered screen is
            // hidden and no button is highlighted.
            OnCategoryButtonClicked(MoneyCategoryButton.gameObject);

            UIEventListener.Get(WatchAdButton).onClick += WatchAdClicked;
            UIEventListener.Get(CloseWindowButton).onClick += CloseWindow;

            // Re-enabled in CloseWindow.
            GameManager.DisplayManager.CurrentMainCamera.enabled = false;
        }

        private void InitInappSlots()
        {
            if (GameManager.ShopManager.InAppController.IsStoreControllerReady())
            {
                UiSlideScreenView moneyScreen = CreateAndInitializeSlideScreenView();

                List<ShopItemMoneyModel> moneyList = GameManager.ShopManager.InAppController.MoneyItems;
                // Money slots are created under the first UIRoot and then passed to the money
                // screen's AddSlot, whereas item slots are created directly under their screen.
                UIRoot uiRoot = UIRoot.list[0];

                for (int i = 0; i < moneyList.Count; i++)
                {
                    GameObject slotGo = GameResourcesManager.AddChildFromReference(uiRoot.gameObject, "ShopInappSlot");
                    // Names run slot_0, slot_1 and so on, in MoneyItems order.
                    slotGo.name = "slot_" + i;

                    ShopIapSlotController slot = slotGo.GetComponent<ShopIapSlotController>();
                    slot.Init(GameManager, moneyList[i]);
                    moneyScreen.AddSlot(slot.gameObject);
                }

                // Called once, after every slot has been added.
                moneyScreen.InitPageSelector();

                _linkToScreens[MoneyCategoryButton.gameObject] = moneyScreen;
                UIEventListener.Get(MoneyCategoryButton.gameObject).onClick += OnCategoryButtonClicked;
            } 
            else
            {
                // Without a ready store the money category is neither shown nor registered, so
                // clicks and selection skip it.
                MoneyCategoryButton.gameObject.SetActive(false);
            }
        }

        private void TurnOffCategoriesButtons()
        {
            MainCategoryButton.SetActive(false);
            BlueprintsCategoryButton.SetActive(false);
            ConstructionCategoryButton.SetActive(false);
            HouseDecorCategoryButton.SetActive(false);
            ElectricalCategoryButton.SetActive(false);
            MoneyCategoryButton.SetActive(false);
        }

        private void OnCategoryButtonClicked(GameObject buttonGo)
        {
            // Each registered button must carry a ButtonController, whose icon colour marks the
            // selected category.
            foreach (KeyValuePair<GameObject, UiSlideScreenView> pair in _linkToScreens)
            {
                if (pair.Key == buttonGo)
                {
                    pair.Value.gameObject.SetActive(true);
                    pair.Key.GetComponent<ButtonController>().IconSprite.color = SelectedCategoryColor;
                }
                else
                {
                    pair.Value.gameObject.SetActive(false);
                    pair.Key.GetComponent<ButtonController>().IconSprite.color = NotSelectedCategoryColor;
                }
            }
        }

        private void InitItemsCategories()
        {
            InitCategorySlots("main_items", MainCategoryButton);
            InitCategorySlots("blueprint_items", BlueprintsCategoryButton);
            InitCategorySlots("construction_items", ConstructionCategoryButton);
            InitCategorySlots("house_decor_items", HouseDecorCategoryButton);
            InitCategorySlots("electrical_items", ElectricalCategoryButton);
        }

        private void InitCategorySlots(string itemsListName, GameObject categoryButton)
        {
            UiSlideScreenView screenView = CreateAndInitializeSlideScreenView();

            List<string> dataItems = GameManager.ShopManager.InAppController.ShopData.Items[itemsListName];

            foreach (string itemName in dataItems)
            {
                ItemBase item = FactoryManager.ItemBasePool.GetItem(itemName);
                GameObject slotGo = GameResourcesManager.AddChildFromReference(screenView.gameObject, "ShopSlot");

                var slot = slotGo.GetComponent<ShopSlotController>();
                slot.Init(item, GameManager);
                slot.OnSlotBuyClicked += OnBuyItemClicked;
                slot.OnSlotBuyAndUseClicked += OnBuyAndUseItemClicked;

                // Points the slot's drag handler at the shared scroll view, so dragging a slot
                // scrolls the list.
                slotGo.GetComponent<UIDragScrollView>().scrollView = ScrollView;
                screenView.AddSlot(slotGo);
            }

            screenView.InitPageSelector();

            // A later call with the same button would replace the earlier screen in the map.
            _linkToScreens[categoryButton] = screenView;
            UIEventListener.Get(categoryButton).onClick += OnCategoryButtonClicked;
        }

        private void OnBuyItemClicked(ShopSlotController activeSlot)
        {
            // Both checks run before any money moves; if either fails, the click does nothing and
            // shows no message.
            bool isEnoughMoney = IsEnoughMoneyToBuyItem(activeSlot.SlotItem);
            var fittingItems = GetFittingToInventoryItemsDict(activeSlot.SlotItem);

            if (isEnoughMoney && fittingItems != null)
            {
                // The order is: pay, add every item, refresh the bag, save, then report the
                // purchase under the item's first name.
                PayPriceForItem(activeSlot.SlotItem);
                PlayerViewController playerView = GameManager.LevelManager.Player;

                foreach (var pair in fittingItems)
                {
                    AddItemToPlayerInventory(pair.Key, pair.Value);
                }

                playerView.PlayerUiController.GameScreenView.PlayerPanel.BagInventorySlotsPanel.Refresh();
                GameManager.DataManager.SaveLoadManager.SaveGame(false);
                GameManager.GameServerApi.WriteItemsPurchases(activeSlot.SlotItem.Names[0]);
                GameManager.DataManager.Analytics.LogEvent("Buy", activeSlot.SlotItem.Names[0], activeSlot.SlotItem.Names[0], 1);
            }
        }

        /// <summary>
        /// Skips the inventory space check, because the item goes straight to UseItem as a
        /// single-unit holder instead of into the bag.
        /// </summary>
        private void OnBuyAndUseItemClicked(ShopSlotController activeSlot)
        {
            bool isEnoughMoney = IsEnoughMoneyToBuyItem(activeSlot.SlotItem);

            if (isEnoughMoney)
            {
                PayPriceForItem(activeSlot.SlotItem);
                PlayerViewController playerView = GameManager.LevelManager.Player;
                playerView.UseItem(FactoryManager.ItemHolderFactory.CreateItemHolder(activeSlot.SlotItem, 1, 1f));
                GameManager.DataManager.SaveLoadManager.SaveGame(false);
                GameManager.GameServerApi.WriteItemsPurchases(activeSlot.SlotItem.Names[0]);
                GameManager.DataManager.Analytics.LogEvent("BuyAndUse", activeSlot.SlotItem.Names[0], activeSlot.SlotItem.Names[0], 1);
            }
        }

        private void PayPriceForItem(ItemBase item)
        {
            int previousAmount = GameManager.GameMoney.GetMoneyAmount();
            int itemPrice = item.ShopPrice.Value;

            // Repeats the range check of IsEnoughMoneyToBuyItem, so a price that fails it leaves
            // the balance untouched.
            if (itemPrice <= previousAmount && itemPrice >= 0)
            {
                previousAmount -= itemPrice;
                // WriteMoney gets the new total and the signed change: a balance of 500 and a
                // price of 120 give WriteMoney(380, -120).
                GameManager.GameMoney.WriteMoney(previousAmount, -itemPrice);
            }
        }

        private bool IsEnoughMoneyToBuyItem(ItemBase itemToBuy)
        {
            int currentAmount = GameManager.GameMoney.GetMoneyAmount();
            // True for prices from 0 up to the balance inclusive: a price of 120 with a balance of
            // 120 passes, and any negative price fails.
            return itemToBuy.ShopPrice.Value <= currentAmount && !(itemToBuy.ShopPrice.Value < 0);
        }

        private Dictionary<ItemBase, int> GetFittingToInventoryItemsDict(ItemBase item)
        {
            PlayerViewController playerView = GameManager.LevelManager.Player;
            var itemsToAddDict = new Dictionary<ItemBase, int>();

            var shopItemPackage = item as ItemShopPackageOfItems;

            // A package expands into each contained item with its count; any other item maps to a
            // count of 1.
            if (shopItemPackage != null)
            {
                foreach (KeyValuePair<string, int> pair in shopItemPackage.ItemsInPackage)
                {
                    itemsToAddDict[FactoryManager.ItemBasePool.GetItem(pair.Key)] = pair.Value;
                }
            }
            else
            {
                itemsToAddDict[item] = 1;
            }

            // The whole set is checked at once, so a null result means nothing at all gets added.
            if (playerView.InventoryController.PlayerInventory.IsEnoughPlaceForItems(itemsToAddDict))
                return itemsToAddDict;
            else
                return null;
        }

        private void AddItemToPlayerInventory(ItemBase item, int amount)
        {
            ItemHolder holder = FactoryManager.ItemHolderFactory.CreateItemHolder(item, amount, 1f);
            PlayerViewController playerView = GameManager.LevelManager.Player;

            bool successfulAdd = playerView.InventoryController.PlayerInventory.AddItem(holder);

            // An item the inventory refuses is dropped into the world through the equipment
            // panel's DropPlace at Vector3.zero.
            if (!successfulAdd)
            {
                playerView.PlayerUiController.GameScreenView.PlayerPanel.EquipmentPanel.DropPlace.CreateWorldObject(holder, Vector3.zero);
            }
            else
            {
                playerView.PlayerUiController.GameScreenView.PlayerPanel.BagInventorySlotsPanel.Refresh();
                playerView.PlayerUiController.GameScreenView.QuickSlotsPanel.Refresh();
            }
        }

        private UiSlideScreenView CreateAndInitializeSlideScreenView()
        {
            // Each screen is a new prefab instance under CategoriesRoot, with its local position
            // and scale reset and then initialized with the GameManager.
            var itemsCategory = Instantiate(SlideScreensPrefab, CategoriesRoot.transform).GetComponent<UiSlideScreenView>();
            itemsCategory.transform.localPosition = Vector3.zero;
            itemsCategory.transform.localScale = Vector3.one;
            itemsCategory.Initialize(GameManager);

            return itemsCategory;
        }

        private void WatchAdClicked(GameObject go)
        {
            GameManager.ShopManager.AdPlayer.PlayAd();
        }

        private void CloseWindow(GameObject go)
        {
            // Undoes the camera disable and the money subscription made in OnInitialize, then
            // closes.
            GameManager.DisplayManager.CurrentMainCamera.enabled = true;
            GameManager.ShopManager.AdPlayer.StopAd();
            GameManager.GameMoney.OnMoneyChanged -= RefreshMoneyAmount;
            Close();
        }

        private void RefreshMoneyAmount(int newAmount)
        {
            MoneyBalanceLabel.text = newAmount.ToString();
        }

        /// <summary>
        /// Left empty, so the base dialog's fade and scale-in tween never runs for this view and
        /// any onCompleteAction passed is never called.
        /// </summary>
        public override void ShowAnimation(TweenCallback onCompleteAction = null)
        {
        }
    }
}
