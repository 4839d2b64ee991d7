using System.Collections.Generic;

namespace Assets.Scripts.Models.ShopModels
{
    /// <summary>
    /// Item names offered for in-game money, by shop category.
    /// </summary>
    public class ShopDataModel
    {
        public Dictionary<string, List<string>> Items = new Dictionary<string, List<string>>();
    }
}
