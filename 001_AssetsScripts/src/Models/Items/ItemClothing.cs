namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// A piece of clothing.
    /// </summary>
    public class ItemClothing : ItemBase
    {
        public static ItemBase GetModel(JSONObject json)
        {
            return Create<ItemClothing>(json);
        }
    }
}
