/*
 * Reads a melee tool from JSON on top of the handy-item fields. Every tool-specific key has a
 * default, so a plain tool needs none of them.
 */
namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// A melee tool or weapon. Mining tools get more resources from trees and rocks by their
    /// mining factors.
    /// </summary>
    public class ItemTool : ItemHandy
    {
        public bool IsMining;
        public float WoodMiningFactor;
        public float StoneMiningFactor;
        public string AttackAirSound;
        public string AttackBodySound;
        public string AttackStoneSound;
        public string AttackWoodSound;

        public static ItemBase GetModel(JSONObject json)
        {
            return Create<ItemTool>(json);
        }

        protected override void Load(JSONObject json)
        {
            base.Load(json);
            // A tool is not a mining tool unless is_mining says so.
            IsMining = ItemJsonReader.GetBool(json, "is_mining", false);
            // Both mining factors default to 1, and the four attack sounds default to empty
            // strings, when their keys are absent.
            WoodMiningFactor = ItemJsonReader.GetFloat(json, "wood_mining_factor", 1f);
            StoneMiningFactor = ItemJsonReader.GetFloat(json, "stone_mining_factor", 1f);
            AttackAirSound = ItemJsonReader.GetString(json, "attack_air_sound", string.Empty);
            AttackBodySound = ItemJsonReader.GetString(json, "attack_body_sound", string.Empty);
            AttackStoneSound = ItemJsonReader.GetString(json, "attack_stone_sound", string.Empty);
            AttackWoodSound = ItemJsonReader.GetString(json, "attack_wood_sound", string.Empty);
        }
    }
}
