namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// A can that carries a fluid such as fuel.
    /// </summary>
    public class ItemFluidCan : ItemBase
    {
        public static ItemBase GetModel(JSONObject json)
        {
            return Create<ItemFluidCan>(json);
        }
    }
}
