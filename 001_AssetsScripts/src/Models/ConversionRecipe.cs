using System;
using System.Collections.Generic;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// A cooking recipe: the Ingredients (item name to amount) make one ResultName in a station of
    /// the recipe's Type.
    /// </summary>
    public class ConversionRecipe
    {
        public enum RecipeType
        {
            Oven,
            Campfire
        }

        public ConversionRecipe(JSONObject json)
        {
            Type = (RecipeType)Enum.Parse(typeof(RecipeType), json["type"].str, true);
            ResultName = json["result"].str;
            Ingredients = new Dictionary<string, int>();
            JSONObject ingredients = json["ingredients"];
            for (int i = 0; i < ingredients.keys.Count; i++)
            {
                Ingredients[ingredients.keys[i]] = (int)ingredients.list[i].n;
            }
        }

        public RecipeType Type { get; private set; }

        public string ResultName { get; private set; }

        public Dictionary<string, int> Ingredients { get; private set; }
    }
}
