namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// Furniture placed in the world.
    /// </summary>
    public class ItemFurniture : ItemGroundPlaced
    {
        public static ItemBase GetModel(JSONObject json)
        {
            return Create<ItemFurniture>(json);
        }
    }
}
