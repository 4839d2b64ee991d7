/*
 * Lets the item factory build a drink from JSON using the consumable fields.
 */
namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// A drink.
    /// </summary>
    public class ItemLiquid : ItemConsumable
    {
        public static ItemBase GetModel(JSONObject json)
        {
            return Create<ItemLiquid>(json);
        }
    }
}
