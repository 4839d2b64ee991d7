using System.Collections.Generic;

namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// An item model read from one entry of the Items data. Names[0] is the item id; the other
    /// names are aliases under which the item can also be found.
    /// </summary>
    public abstract class ItemBase
    {
        public List<string> Names;
        public string LocalizedName;
        public string LocalizedType;
        public string Icon;
        /// <summary>
        /// Ingredients the item is crafted from (item name to amount); empty when it has none.
        /// </summary>
        public Dictionary<string, int> Recipe;
        /// <summary>
        /// Seconds a craft of the item takes.
        /// </summary>
        public float CraftTime;
        /// <summary>
        /// Price in coins; null when the item is not sold.
        /// </summary>
        public int? ShopPrice;
        public bool IsConsumable;
        public bool IsBreakable;
        public bool IsUsedUnderwater;
        public float DamagePoints;
        public string ElectricPartType;

        /// <summary>
        /// Fills the fields from the entry. Each subclass reads its own fields after calling base.
        /// </summary>
        protected virtual void Load(JSONObject json)
        {
            Names = ItemJsonReader.GetStringList(json, "names");
            LocalizedName = ItemJsonReader.GetString(json, "localized_name", string.Empty);
            LocalizedType = ItemJsonReader.GetString(json, "localized_type", null);
            Icon = ItemJsonReader.GetString(json, "icon", string.Empty);
            Recipe = ItemJsonReader.GetDictStringInt(json, "recipe") ?? new Dictionary<string, int>();
            CraftTime = ItemJsonReader.GetFloat(json, "craft_time", 0f);
            if (json.HasField("shop_price"))
            {
                ShopPrice = (int)json["shop_price"].n;
            }
            IsBreakable = ItemJsonReader.GetBool(json, "is_breakable", false);
            IsUsedUnderwater = ItemJsonReader.GetBool(json, "is_used_underwater", false);
            DamagePoints = ItemJsonReader.GetFloat(json, "damage_points", 0f);
            ElectricPartType = ItemJsonReader.GetString(json, "electric_part_type", string.Empty);
        }

        protected static T Create<T>(JSONObject json) where T : ItemBase, new()
        {
            var item = new T();
            item.Load(json);
            return item;
        }
    }
}
