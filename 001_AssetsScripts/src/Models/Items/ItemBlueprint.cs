namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// Using it teaches the player to craft the item named by Item.
    /// </summary>
    public class ItemBlueprint : ItemBase
    {
        public string Item;

        public static ItemBase GetModel(JSONObject json)
        {
            return Create<ItemBlueprint>(json);
        }

        protected override void Load(JSONObject json)
        {
            base.Load(json);
            Item = json["item"].str;
        }
    }
}
