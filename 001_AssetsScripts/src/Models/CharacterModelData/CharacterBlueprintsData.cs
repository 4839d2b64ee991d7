using System.Collections.Generic;

namespace Assets.Scripts.Models.CharacterModelData
{
    /// <summary>
    /// Names of the items whose blueprints the player has learned.
    /// </summary>
    public class CharacterBlueprintsData
    {
        public List<string> LearnedBlueprints = new List<string>();

        public void AddLearnedBlueprint(string itemName)
        {
            if (!LearnedBlueprints.Contains(itemName))
            {
                LearnedBlueprints.Add(itemName);
            }
        }
    }
}
