namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// Rounds a firearm loads from the inventory.
    /// </summary>
    public class ItemAmmo : ItemBase
    {
        public static ItemBase GetModel(JSONObject json)
        {
            return Create<ItemAmmo>(json);
        }
    }
}
