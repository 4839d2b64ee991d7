namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// A building part that can be placed anywhere.
    /// </summary>
    public class ItemConstructionCustom : ItemBase
    {
        public static ItemBase GetModel(JSONObject json)
        {
            return Create<ItemConstructionCustom>(json);
        }
    }
}
