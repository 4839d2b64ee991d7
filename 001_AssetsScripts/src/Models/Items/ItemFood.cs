namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// Food that is eaten.
    /// </summary>
    public class ItemFood : ItemConsumable
    {
        public static ItemBase GetModel(JSONObject json)
        {
            return Create<ItemFood>(json);
        }
    }
}
