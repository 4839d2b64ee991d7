namespace Assets.Scripts.Models.Items.SpecialItems
{
    /// <summary>
    /// A torch; it burns down while held.
    /// </summary>
    public class ItemTorch : ItemHandy
    {
        public static ItemBase GetModel(JSONObject json)
        {
            return Create<ItemTorch>(json);
        }
    }
}
