namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// A garden bed placed in the world; Prefab names the bed prefab.
    /// </summary>
    public class ItemFarming : ItemGroundPlaced
    {
        public static ItemBase GetModel(JSONObject json)
        {
            return Create<ItemFarming>(json);
        }
    }
}
