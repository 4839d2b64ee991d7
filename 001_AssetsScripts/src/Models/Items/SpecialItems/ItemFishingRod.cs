/*
 * Lets the item factory build a fishing rod from JSON using only the handy-item fields.
 */
namespace Assets.Scripts.Models.Items.SpecialItems
{
    /// <summary>
    /// A fishing rod.
    /// </summary>
    public class ItemFishingRod : ItemHandy
    {
        public static ItemBase GetModel(JSONObject json)
        {
            return Create<ItemFishingRod>(json);
        }
    }
}
