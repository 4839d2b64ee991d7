/*
 * Fills one recipe row: the result item's icon plus up to four ingredient slots, each with an
 * icon, an optional quantity label and a plus sign joining it to the previous slot. ShowRecipe
 * hides every slot first and then re-enables the ones the recipe uses. Three switch helpers map
 * each ingredient's position to its widgets. Item icons are looked up by item name in
 * ModelsManager.ModelsData.AllItems.
 */
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Models;
using UnityEngine;
using ModelsManager = Assets.Scripts.Controllers.MainManagers.ModelsManager;

namespace Assets.Scripts.UI.GameUi.Recipes
{
    public class RecipeItemController : MonoBehaviour
    {
        public UISprite ResultItemUiSprite;

        public UISprite Source1ItemUiSprite;
        public UILabel Source1ItemUiLabel;
        public UISprite Source1PlusItemUiSprite;

        public UISprite Source2ItemUiSprite;
        public UILabel Source2ItemUiLabel;
        public UISprite Source2PlusItemUiSprite;

        public UISprite Source3ItemUiSprite;
        public UILabel Source3ItemUiLabel;
        public UISprite Source3PlusItemUiSprite;

        public UISprite Source4ItemUiSprite;
        public UILabel Source4ItemUiLabel;

        public void ShowRecipe(ConversionRecipe recipe)
        {
            ResultItemUiSprite.spriteName = ModelsManager.ModelsData.AllItems[recipe.ResultName].Icon;

            // Every slot is hidden first, so widgets left active by an earlier call are not shown
            // for this recipe.
            Source1ItemUiSprite.gameObject.SetActive(false);
            Source1ItemUiLabel.gameObject.SetActive(false);
            Source1PlusItemUiSprite.gameObject.SetActive(false);
            Source2ItemUiSprite.gameObject.SetActive(false);
            Source2ItemUiLabel.gameObject.SetActive(false);
            Source2PlusItemUiSprite.gameObject.SetActive(false);
            Source3ItemUiSprite.gameObject.SetActive(false);
            Source3ItemUiLabel.gameObject.SetActive(false);
            Source3PlusItemUiSprite.gameObject.SetActive(false);
            Source4ItemUiSprite.gameObject.SetActive(false);
            Source4ItemUiLabel.gameObject.SetActive(false);

            // Slot index follows the iteration order of recipe.Ingredients; each entry's Key is
            // the item name and its Value the required count.
            var counter = 0;
            foreach (var ingredient in recipe.Ingredients)
            {
                var ingredientSprite = GetIngredientSprite(counter);
                var ingredientPlusSprite = GetIngredientPlusSprite(counter);
                var ingredientLabel = GetIngredientLabel(counter);

                // Plus sprites exist for positions 1 to 3 only, which puts a plus before every
                // ingredient except the first; e.g. three ingredients show the first and second
                // plus sprites and leave the third hidden.
                if (ingredientPlusSprite != null)
                {
                    ingredientPlusSprite.gameObject.SetActive(true);
                }
                // A count of one shows no label; a count of 3 shows "x3".
                if (ingredient.Value > 1)
                {
                    ingredientLabel.gameObject.SetActive(true);
                    ingredientLabel.text = string.Format("x{0}", ingredient.Value);
                }
                ingredientSprite.gameObject.SetActive(true);
                ingredientSprite.spriteName = ModelsManager.ModelsData.AllItems[ingredient.Key].Icon;
                counter++;
            }
        }

        /// <summary>
        /// Maps a zero-based position to one of the four icon slots; any position outside 0 to 3
        /// gives null.
        /// </summary>
        UISprite GetIngredientSprite(int position)
        {
            switch (position)
            {
                case 0:
                    return Source1ItemUiSprite;
                case 1:
                    return Source2ItemUiSprite;
                case 2:
                    return Source3ItemUiSprite;
                case 3:
                    return Source4ItemUiSprite;
            }
            return null;
        }

        /// <summary>
        /// Same position mapping as the icon helper, returning the matching quantity label.
        /// </summary>
        UILabel GetIngredientLabel(int position)
        {
            switch (position)
            {
                case 0:
                    return Source1ItemUiLabel;
                case 1:
                    return Source2ItemUiLabel;
                case 2:
                    return Source3ItemUiLabel;
                case 3:
                    return Source4ItemUiLabel;
            }
            return null;
        }

        /// <summary>
        /// Offset by one: position n returns the nth plus sprite, the one shown when the (n+1)th
        /// ingredient is placed. Position 0 gets null, so the first ingredient has no plus.
        /// </summary>
        UISprite GetIngredientPlusSprite(int position)
        {
            switch (position)
            {
                case 1:
                    return Source1PlusItemUiSprite;
                case 2:
                    return Source2PlusItemUiSprite;
                case 3:
                    return Source3PlusItemUiSprite;
            }
            return null;
        }
    }
}
