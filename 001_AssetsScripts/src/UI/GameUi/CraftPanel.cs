/*
 * Builds one row per craftable item when the panel initializes, each with its recipe text and a
 * craft button mapped back to the item. Rows for items that a blueprint names start hidden. OnShow
 * and AddLearnedItem show them once the player's learned blueprints include a name that resolves
 * to that item. Craft clicks go to the player's craft controller, and the status label says why a
 * craft did not start.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers.MainManagers.ModelsManager;
using Assets.Scripts.Models.FactoryManager;
using Assets.Scripts.Models.Items;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi
{
    /// <summary>
    /// The craft panel: a row for each item with a recipe, showing the recipe, with a craft
    /// button. An item that a blueprint names is offered once that blueprint is learned.
    /// </summary>
    public class CraftPanel : UiBasePanelView
    {
        public GameObject RecipesGrid;
        public UILabel RecipePrefab;
        public GameObject CraftButtonPrefab;
        public UILabel StatusLabel;
        public GameObject CloseButton;

        /// <summary>
        /// One row per item, keyed by the pooled item instance.
        /// </summary>
        private readonly Dictionary<ItemBase, GameObject> _rows = new Dictionary<ItemBase, GameObject>();
        /// <summary>
        /// Lets the shared click handler find the item its button belongs to.
        /// </summary>
        private readonly Dictionary<GameObject, ItemBase> _craftButtons = new Dictionary<GameObject, ItemBase>();
        private List<ItemBase> _blueprintItems;

        protected override void OnInitialize()
        {
            // Each blueprint's Item is resolved through the pool, so this list holds the same
            // instances that key the rows.
            _blueprintItems = ModelsData.AllItems.Values.OfType<ItemBlueprint>().Select(blueprint => ItemBasePool.GetItem(blueprint.Item)).ToList();
            // Distinct keeps a single row when several keys of AllItems point to the same item;
            // items with an empty recipe get no row.
            foreach (ItemBase item in ModelsData.AllItems.Values.Distinct().Where(item => item.Recipe.Count > 0))
            {
                UILabel row = NGUITools.AddChild(RecipesGrid, RecipePrefab.gameObject).GetComponent<UILabel>();
                // An item needing 2 of A and 1 of B reads as "Name: A x2, B x1", with every name
                // localized.
                row.text = Localization.Get(item.LocalizedName) + ": " + string.Join(", ", item.Recipe.Select(ingredient =>
                    Localization.Get(ItemBasePool.GetItem(ingredient.Key).LocalizedName) + " x" + ingredient.Value));
                GameObject craftButton = NGUITools.AddChild(row.gameObject, CraftButtonPrefab);
                UIEventListener.Get(craftButton).onClick += OnCraftClicked;
                _craftButtons[craftButton] = item;
                _rows[item] = row.gameObject;
                row.gameObject.SetActive(!_blueprintItems.Contains(item));
            }
            UIEventListener.Get(CloseButton).onClick += go => Hide();
        }

        protected override void OnShow()
        {
            StatusLabel.text = string.Empty;
            // Each time the panel opens, only the blueprint items that have a row are checked
            // again.
            foreach (ItemBase item in _blueprintItems.Where(_rows.ContainsKey))
            {
                _rows[item].SetActive(IsLearned(item));
            }
        }

        /// <summary>
        /// False when the item was already learned.
        /// </summary>
        public bool AddLearnedItem(ItemBase item)
        {
            // Only reads the player's learned list; this method never adds to it.
            if (IsLearned(item))
            {
                return false;
            }
            if (_rows.ContainsKey(item))
            {
                _rows[item].SetActive(true);
            }
            return true;
        }

        private bool IsLearned(ItemBase item)
        {
            return Player.PlayerStatsController.BlueprintsData.LearnedBlueprints.Any(name => ItemBasePool.GetItem(name) == item);
        }

        private void OnCraftClicked(GameObject craftButton)
        {
            // While a craft is running, a second one is refused and StartCraft is not called.
            if (Player.CraftController.IsCrafting)
            {
                StatusLabel.text = Localization.Get("ui-craft_in_progress");
                return;
            }
            StatusLabel.text = Player.CraftController.StartCraft(_craftButtons[craftButton]) ? string.Empty : Localization.Get("ui-not_enough_resources");
        }
    }
}
