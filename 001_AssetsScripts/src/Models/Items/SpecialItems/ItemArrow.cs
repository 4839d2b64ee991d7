namespace Assets.Scripts.Models.Items.SpecialItems
{
    /// <summary>
    /// An arrow shot by the bow.
    /// </summary>
    public class ItemArrow : ItemAmmo
    {
        public new static ItemBase GetModel(JSONObject json)
        {
            return Create<ItemArrow>(json);
        }
    }
}
