using System.Collections.Generic;
using Assets.Scripts.Models.Items;
using Assets.Scripts.UI.UiBaseControllers;

namespace Assets.Scripts.UI.GameUi
{
    /// <summary>
    /// The craft panel; it offers the items whose blueprints the player has learned.
    /// </summary>
    public class CraftPanel : UiBasePanelView
    {
        public UILabel LearnedItemsLabel;

        private readonly List<ItemBase> _learnedItems = new List<ItemBase>();

        /// <summary>
        /// False when the item was already learned.
        /// </summary>
        public bool AddLearnedItem(ItemBase item)
        {
            if (_learnedItems.Contains(item))
            {
                return false;
            }
            _learnedItems.Add(item);
            LearnedItemsLabel.text += Localization.Get(item.LocalizedName) + "\n";
            return true;
        }
    }
}
