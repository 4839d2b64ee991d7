namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// A seed planted in a garden bed; BasePlant is the key of the plant it grows.
    /// </summary>
    public class ItemSeed : ItemBase
    {
        public string BasePlant;

        public static ItemBase GetModel(JSONObject json)
        {
            return Create<ItemSeed>(json);
        }

        protected override void Load(JSONObject json)
        {
            base.Load(json);
            BasePlant = json["base_plant"].str;
        }
    }
}
