namespace Assets.Scripts.Models.Items.SpecialItems
{
    /// <summary>
    /// A bow; it shoots arrows.
    /// </summary>
    public class ItemBow : ItemHandy
    {
        public static ItemBase GetModel(JSONObject json)
        {
            return Create<ItemBow>(json);
        }
    }
}
