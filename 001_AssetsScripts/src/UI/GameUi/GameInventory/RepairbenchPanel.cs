using System.Collections.Generic;
using System.Text;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    /// <summary>
    /// Also shows what the repair of the tool in the source slot costs.
    /// </summary>
    public class RepairbenchPanel : UiItemConvertPanel
    {
        public UILabel RecipeLabel;

        /// <summary>
        /// Null clears the cost.
        /// </summary>
        public void ShowRecipe(Dictionary<string, int> repairCost)
        {
            var text = new StringBuilder();
            if (repairCost != null)
            {
                foreach (KeyValuePair<string, int> resource in repairCost)
                {
                    text.AppendLine(Localization.Get(resource.Key) + " x" + resource.Value);
                }
            }
            RecipeLabel.text = text.ToString();
        }
    }
}
