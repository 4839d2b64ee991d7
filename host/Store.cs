using System.Text.Json;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Host
{
    /// <summary>
    /// The store console's part: the billing stand-in sells each coin offer at the default price
    /// tag that MoneyShop gives it.
    /// </summary>
    public static class Store
    {
        public static void SetPrices()
        {
            var shop = JsonDocument.Parse(Resources.Load<TextAsset>("References/MoneyShop").text);
            foreach (var slot in shop.RootElement.GetProperty("slots").EnumerateObject())
            {
                StandInStore.Prices[slot.Value.GetProperty("inner_name").GetString()] = slot.Value.GetProperty("default_price_tag").GetDecimal();
            }
        }
    }
}
