/*
 * Loads the money-shop catalogue from the game's reference data, registers those products with
 * Unity Purchasing, and turns completed purchases into in-game currency. Init parses the
 * "MoneyShop" reference twice, slots into MoneyItems and placed_products into ShopData, and only
 * then builds the purchasing configuration, because products are added from MoneyItems. Store
 * setup finishes asynchronously in OnInitialized, which stores the controller and extension
 * provider in static fields shared by every instance. Shop prices can be compared only after that
 * callback, and purchases arrive through ProcessPurchase, which credits currency, logs analytics
 * and reports the transaction to the game server.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers.MainManagers.GameReferences;
using Assets.Scripts.Models;
using Assets.Scripts.Models.ShopModels;
using UnityEngine;
using UnityEngine.Purchasing;
using Assets.Scripts.Tools.WorkWithFiles;
using UnityEngine.Purchasing.Extension;

namespace Assets.Scripts.Controllers.MainManagers.InApps
{
    public class OihInAppController : MonoBehaviour, IStoreListener
    {
        // ALL
        public static IStoreController m_StoreController;          // The Unity Purchasing system.
        /// <summary>
        /// Set together with m_StoreController in OnInitialized; IsInitialized needs both to be
        /// non-null, and RestorePurchases uses this one to get the Apple extension.
        /// </summary>
        private static IExtensionProvider m_StoreExtensionProvider;    // The store-specific Purchasing subsystems.

        private GameManager _gameManager;
        /// <summary>
        /// Guards InitializeCurrencyDepensiveData so the bonus figures are computed at most once
        /// per instance.
        /// </summary>
        private bool _moneyItemsReady;

        /// <summary>
        /// Filled in the order the slots enumerate from the reference JSON; the first entry is the
        /// price baseline for the bonus percentages.
        /// </summary>
        public List<ShopItemMoneyModel> MoneyItems  = new List<ShopItemMoneyModel>();
        /// <summary>
        /// ShopData.Items maps each placement key to its list of product id strings.
        /// </summary>
        public ShopDataModel ShopData = new ShopDataModel();

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;

            // The store controller is static, so when an earlier instance has already finished
            // setup, this instance parses nothing and registers nothing. The two parsers run
            // before InitializePurchasing because products are registered from MoneyItems.
            if (m_StoreController == null)
            {
                InitializeProductsFromReferences();
                InitializeItemsProductsFromReferences();
                InitializePurchasing();
            }
        }

        /// <summary>
        /// Checks only the controller, whereas IsInitialized also requires the extension provider;
        /// both are assigned in the same callback.
        /// </summary>
        public bool IsStoreControllerReady()
        {
            return m_StoreController != null;
        }

        /// <summary>
        /// For each money pack, works out how much currency its price would buy at the first pack's
        /// rate and how far its actual grant exceeds that. Does nothing until the store has
        /// initialized. Requires MoneyItems to be non-empty and every InnerName to be a registered
        /// product, because each WithID result is used directly.
        /// </summary>
        public void InitializeCurrencyDepensiveData()
        {
            if (!_moneyItemsReady && m_StoreController != null)
            {
                var baseItem = MoneyItems[0];
                // localizedPrice is the store's decimal price in the player's currency; every pack
                // is priced in that same currency, so only the price ratios matter.
                float basePrice = Convert.ToSingle(m_StoreController.products.WithID(baseItem.InnerName).metadata.localizedPrice);
                int baseAmount = baseItem.MoneyToAdd.Value;

                // The baseline pack is worth exactly its own grant, so it shows no bonus.
                baseItem.Amount = baseAmount;
                baseItem.RegularAmount = baseAmount;
                baseItem.PlusPercent = 0;

                
                foreach (var moneyItem in MoneyItems)
                {
                    if (moneyItem != baseItem)
                    {
                        float currPrice = Convert.ToSingle(m_StoreController.products.WithID(moneyItem.InnerName).metadata.localizedPrice);
                        // Example: the base pack costs 1.00 for 100 coins; a pack costing 5.00
                        // gives curPriceMul 5 and itemRegPrice 500. If it grants 600, itemPercent
                        // is floor(600 / 500 * 100) = 120, which the next step reduces to 20.
                        float curPriceMul = currPrice / basePrice;
                        float itemRegPrice = curPriceMul * baseAmount;
                        int itemPercent = Mathf.FloorToInt((moneyItem.MoneyToAdd.Value / itemRegPrice) * 100);

                        // A ratio of 100 or less is left as it is, so a pack granting 450 at that
                        // price keeps 90.
                        if (itemPercent > 100)
                            itemPercent -= 100;

                        moneyItem.Amount = moneyItem.MoneyToAdd.Value;
                        // The cast truncates, so a regular amount of 499.9 shows as 499.
                        moneyItem.RegularAmount = (int) itemRegPrice;
                        moneyItem.PlusPercent = itemPercent;
                        Debug.LogWarning(moneyItem.Amount);
                        Debug.LogWarning(moneyItem.RegularAmount);
                        Debug.LogWarning(moneyItem.PlusPercent);
                    }
                }

                _moneyItemsReady = true;
            }
        }

        /// <summary>
        /// Reads the "MoneyShop" reference through GetReference and builds one ShopItemMoneyModel
        /// per entry under "slots". Entries are appended, so a second call would add the packs
        /// again.
        /// </summary>
        void InitializeProductsFromReferences()
        {
            var moneyStrRef = _gameManager.ReferencesManager.GetReference(ReferencesNames.MoneyShop);

            var anyTypeObj = new JSONObject(moneyStrRef);
            var root = MyJsonHelper.ConvertToDictStringObject(anyTypeObj);

            var slotsObj = root["slots"];
            var slots = MyJsonHelper.ConvertToDictStringObject(slotsObj);

            foreach (var slotJsonObj in slots)
            {
                var data = new ShopItemMoneyModel(slotJsonObj.Value);
                MoneyItems.Add(data);
            }
        }

        void InitializeItemsProductsFromReferences()
        {
            // Reads the same "MoneyShop" reference as InitializeProductsFromReferences, here
            // through the References indexer.
            string moneyStrRef = _gameManager.ReferencesManager.References["MoneyShop"];
            var anyTypeObj = new JSONObject(moneyStrRef);
            var root = MyJsonHelper.ConvertToDictStringObject(anyTypeObj);

            var placedProductsObj = root["placed_products"];

            var placedProducts = MyJsonHelper.ConvertToDictStringObject(placedProductsObj);

            // Replaced as a whole, so only placements from this parse remain; each placed_products
            // value is a JSON array whose string elements become the ids.
            ShopData.Items = new Dictionary<string, List<string>>();

            foreach (var placedProduct in placedProducts)
            {
                ShopData.Items[placedProduct.Key] = new List<string>();
                foreach (var id in placedProduct.Value.list)
                {
                    ShopData.Items[placedProduct.Key].Add(id.str);
                }
            }
        }

        /// <summary>
        /// Returns early once setup has completed. Otherwise it registers every money pack under
        /// its InnerName, mapped to its Google Play and App Store ids, so the rest of the code can
        /// look up products by InnerName on either store.
        /// </summary>
        public void InitializePurchasing()
        {
            if (IsInitialized())
            {
                return;
            }

            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            foreach (var mi in MoneyItems)
            {
                builder.AddProduct(mi.InnerName, mi.ProductType, new IDs()
                {
                        {mi.GooglePlayId, GooglePlay.Name },
                        {mi.AppStoreId, AppleAppStore.Name }
                    });
            }

            // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
            // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
            UnityPurchasing.Initialize(this, builder);
        }

        private bool IsInitialized()
        {
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }

        public void BuyConsumable(string productId)
        {
            // Buy the consumable product using its general identifier. Expect a response either 
            // through ProcessPurchase or OnPurchaseFailed asynchronously.
            BuyProductID(productId);
        }

        void BuyProductID(string productId)
        {
            // If Purchasing has been initialized ...
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing 
                // system's products collection.
                Product product = m_StoreController.products.WithID(productId);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            // Otherwise ...
            else
            {
                // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longeror 
                // retrying initiailization.
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }

        public void RestorePurchases()
        {
            // If Purchasing has not yet been set up ...
            if (!IsInitialized())
            {
                // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }

            // If we are running on an Apple device ... 
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                // ... begin restoring purchases
                Debug.Log("RestorePurchases started ...");

                // Fetch the Apple store-specific subsystem.
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
                // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
                apple.RestoreTransactions((result) => {
                    // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                    // no purchases are available to be restored.
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                });
            }
            // Otherwise ...
            else
            {
                // We are not running on an Apple device. No work is necessary to restore purchases.
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }

        #region IStoreListener implementation


        // IStoreListener
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // Purchasing has succeeded initializing. Collect our Purchasing references.
            Debug.Log("OnInitialized: PASS");

            // Overall Purchasing system, configured with products for this application.
            m_StoreController = controller;
            // Store specific subsystem, for accessing device-specific store features.
            m_StoreExtensionProvider = extensions;
        }


        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }

        //Обработка Покупки
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            // Set on the first matching pack; the && !validPurchase check stops a second pack with
            // the same InnerName from crediting the purchase again.
            bool validPurchase = false;
            
            foreach (var mi in MoneyItems)
            {
                if (String.Equals(args.purchasedProduct.definition.id, mi.InnerName, StringComparison.Ordinal) &&
                    !validPurchase)
                {
                    AddCaps(mi.MoneyToAdd.Value);
                    SendAnalyticsEvent(args.purchasedProduct.definition.id);
                    validPurchase = true;
                    // A pack whose grant is exactly 100000 also unlocks the Richman achievement.
                    if (mi.MoneyToAdd.Value == 100000)
                    {
                        _gameManager.DataManager.SocialManager.AchievementsController.Unlock(AchievementType.Richman);
                    }
                }
            }

            // Only recognized products report their transaction id to the game server.
            if (validPurchase)
            {
                _gameManager.GameServerApi.WriteMoneyPurchase(args.purchasedProduct.transactionID);
            }
            else
            {
                Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
            }
            // Complete is returned even for unrecognized products, which tells Unity Purchasing
            // the transaction is finished and is not to be delivered again.
            return PurchaseProcessingResult.Complete;
        }

        /// <summary>
        /// Looks up the product again to log its localized title; the label is the product id with
        /// an "Android_" prefix, and the value is always 1.
        /// </summary>
        private void SendAnalyticsEvent(string itemId)
        {
            var product = m_StoreController.products.WithID(itemId);
            _gameManager.DataManager.Analytics.LogEvent("Purchase", product.metadata.localizedTitle, "Android_"+itemId, 1L);
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // Logs the store-specific id, while the other messages use the general product id.
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        }

        #endregion

        #region UTILS
        #region BUY CAPS        
        /// <summary>
        /// Reads the current balance, adds the purchased amount and passes both the new total and
        /// the added amount to WriteMoney.
        /// </summary>
        public void AddCaps(int amount)
        {
            int money = _gameManager.GameMoney.GetMoneyAmount();
            money += amount;
            _gameManager.GameMoney.WriteMoney(money, amount);
        }
        #endregion
        #endregion
    }
}
