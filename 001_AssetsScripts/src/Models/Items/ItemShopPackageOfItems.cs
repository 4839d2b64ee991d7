using System.Collections.Generic;

namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// A shop offer that gives several items at once (item name to amount).
    /// </summary>
    public class ItemShopPackageOfItems : ItemBase
    {
        public string Description { get; private set; }

        public Dictionary<string, int> ItemsInPackage { get; private set; }

        public static ItemShopPackageOfItems GetModel(JSONObject json)
        {
            return Create<ItemShopPackageOfItems>(json);
        }

        protected override void Load(JSONObject json)
        {
            base.Load(json);
            Description = ItemJsonReader.GetString(json, "description", string.Empty);
            ItemsInPackage = ItemJsonReader.GetDictStringInt(json, "items");
        }
    }
}
