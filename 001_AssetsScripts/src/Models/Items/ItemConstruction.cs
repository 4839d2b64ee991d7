namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// A building part; selecting it needs the player to be allowed to build.
    /// </summary>
    public class ItemConstruction : ItemBase
    {
        public static ItemBase GetModel(JSONObject json)
        {
            return Create<ItemConstruction>(json);
        }
    }
}
