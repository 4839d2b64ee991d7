/*
 * Lists conversion recipes in a scrollable grid. One overload filters every recipe in
 * ModelsManager.ModelsData.ConversionRecipe by type. The other adds a RecipeItem row for each
 * recipe and lays the grid out once at the end.
 */
using System.Collections.Generic;

using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Models;
using Assets.Scripts.UI.UiBaseControllers;

using UnityEngine;
using ModelsManager = Assets.Scripts.Controllers.MainManagers.ModelsManager;

namespace Assets.Scripts.UI.GameUi.Recipes
{
    public class UiRecipesListView : UiBaseDialogView
    {
        public GameObject CloseButton;
        public UIScrollView ScrollView;
        public UIGrid Grid;

        protected override void OnInitialize()
        {
            UIEventListener.Get(CloseButton).onClick += OnCloseButtonClicked;
        }

        /// <summary>
        /// Undoes the += subscription made in OnInitialize.
        /// </summary>
        public override void OnClose()
        {
            UIEventListener.Get(CloseButton).onClick -= OnCloseButtonClicked;
        }

        void OnCloseButtonClicked(GameObject go)
        {
            AnimatedClose();
        }

        public void ShowRecipes(ConversionRecipe.RecipeType recipeType)
        {
            var recipes = new List<ConversionRecipe>();
            foreach (var conversionRecipe in ModelsManager.ModelsData.ConversionRecipe)
            {
                // Only the dictionary values are kept, in iteration order, and only those whose
                // Type matches the requested one.
                if (conversionRecipe.Value.Type == recipeType)
                {
                    recipes.Add(conversionRecipe.Value);
                }
            }
            ShowRecipes(recipes);
        }

        /// <summary>
        /// Rows are appended under Grid without clearing existing children. Reposition and
        /// ResetPosition run after the loop, so layout and scroll offset are computed once for the
        /// full set.
        /// </summary>
        public void ShowRecipes(List<ConversionRecipe> recipes)
        {
            foreach (var recipe in recipes)
            {
                var itemGameObject = GameResourcesManager.AddChildFromReference(Grid.gameObject, "RecipeItem");
                //учимся скролить по карусели
                itemGameObject.GetComponent<UIDragScrollView>().scrollView = ScrollView;

                itemGameObject.GetComponent<RecipeItemController>().ShowRecipe(recipe);
            }
            Grid.Reposition();
            ScrollView.ResetPosition();
        }
    }
}
