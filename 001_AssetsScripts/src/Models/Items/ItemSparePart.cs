namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// A spare part used to repair vehicles and machines.
    /// </summary>
    public class ItemSparePart : ItemBase
    {
        public static ItemBase GetModel(JSONObject json)
        {
            return Create<ItemSparePart>(json);
        }
    }
}
