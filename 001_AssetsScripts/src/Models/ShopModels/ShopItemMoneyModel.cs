/*
 * Builds one real-money shop offer from a JSONObject entry, reading its store ids, product type,
 * reward and display data once in the constructor. Everything read there has a private setter and
 * is not changed afterwards by this class.
 */
using System;
using UnityEngine.Purchasing;

namespace Assets.Scripts.Models.ShopModels
{
    /// <summary>
    /// One real-money offer from the MoneyShop reference. Amount, RegularAmount and PlusPercent
    /// are worked out from the store prices once the store is ready.
    /// </summary>
    public class ShopItemMoneyModel
    {
        public string InnerName { get; private set; }
        public string GooglePlayId { get; private set; }
        public string AppStoreId { get; private set; }
        public ProductType ProductType { get; private set; }
        public int? MoneyToAdd { get; private set; }
        public string Icon { get; private set; }
        public string LocalizedName { get; private set; }
        public string Tag { get; private set; }
        public float DefaultPriceTag { get; private set; }

        /// <summary>
        /// The constructor leaves these three at 0; other code assigns them.
        /// </summary>
        public int Amount { get; set; }
        public int RegularAmount { get; set; }
        public int PlusPercent { get; set; }

        public ShopItemMoneyModel(JSONObject json)
        {
            InnerName = json["inner_name"].str;
            GooglePlayId = json["google_play_id"].str;
            AppStoreId = json["app_store_id"].str;
            // The "product_type" text must match a ProductType constant name exactly, because
            // Enum.Parse is called here without ignoring case; any other text throws.
            ProductType = (ProductType)Enum.Parse(typeof(ProductType), json["product_type"].str);
            // Without this field MoneyToAdd stays null.
            if (json.HasField("money_to_add"))
            {
                // The number is truncated toward zero by the cast, so 99.9 becomes 99.
                MoneyToAdd = (int)json["money_to_add"].n;
            }
            Icon = json["icon"].str;
            LocalizedName = json["localized_name"].str;
            // An entry without a tag gets an empty string rather than null.
            Tag = json.HasField("tag") ? json["tag"].str : string.Empty;
            DefaultPriceTag = json["default_price_tag"].n;
        }
    }
}
