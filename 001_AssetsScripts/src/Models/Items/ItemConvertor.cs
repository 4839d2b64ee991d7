namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// A station placed in the world that converts items (fireplace, oven, furnace, bench).
    /// </summary>
    public class ItemConvertor : ItemGroundPlaced
    {
        public static ItemBase GetModel(JSONObject json)
        {
            return Create<ItemConvertor>(json);
        }
    }
}
