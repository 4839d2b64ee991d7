namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// A decoration placed in the world.
    /// </summary>
    public class ItemDecor : ItemGroundPlaced
    {
        public static ItemBase GetModel(JSONObject json)
        {
            return Create<ItemDecor>(json);
        }
    }
}
