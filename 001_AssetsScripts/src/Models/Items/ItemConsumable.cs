using System.Collections.Generic;

namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// An item used up to change the player's stats. LeaveAfterUse lists what is left over (item
    /// name to amount), e.g. an empty bottle; it is null when nothing is.
    /// </summary>
    public abstract class ItemConsumable : ItemBase
    {
        public float HungerEffect;
        public float ThirstEffect;
        public float HealthEffect;
        public float EnergyEffect;
        public Dictionary<string, int> LeaveAfterUse;

        protected ItemConsumable()
        {
            IsConsumable = true;
        }

        protected override void Load(JSONObject json)
        {
            base.Load(json);
            HungerEffect = ItemJsonReader.GetFloat(json, "hunger_effect", 0f);
            ThirstEffect = ItemJsonReader.GetFloat(json, "thirst_effect", 0f);
            HealthEffect = ItemJsonReader.GetFloat(json, "health_effect", 0f);
            EnergyEffect = ItemJsonReader.GetFloat(json, "energy_effect", 0f);
            LeaveAfterUse = ItemJsonReader.GetDictStringInt(json, "leave_after_use");
        }
    }
}
