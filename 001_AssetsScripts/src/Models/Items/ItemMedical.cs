namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// Medicine that is used.
    /// </summary>
    public class ItemMedical : ItemConsumable
    {
        public static ItemBase GetModel(JSONObject json)
        {
            return Create<ItemMedical>(json);
        }
    }
}
