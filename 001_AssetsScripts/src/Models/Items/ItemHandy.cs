namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// An item taken into the player's hands. Wear per use is SelfdestroyPoints out of
    /// MaxConditionPoints.
    /// </summary>
    public abstract class ItemHandy : ItemBase
    {
        public string InHandPrefab;
        public float MaxConditionPoints;
        public float SelfdestroyPoints;

        protected override void Load(JSONObject json)
        {
            base.Load(json);
            InHandPrefab = ItemJsonReader.GetString(json, "in_hand_prefab", string.Empty);
            MaxConditionPoints = ItemJsonReader.GetFloat(json, "max_condition_points", 100f);
            SelfdestroyPoints = ItemJsonReader.GetFloat(json, "selfdestroy_points", 0f);
        }
    }
}
