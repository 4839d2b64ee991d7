namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// An item that is set down in the world as an object. TemplatePrefab is the preview shown
    /// while choosing the spot; Prefab is the object that gets placed.
    /// </summary>
    public abstract class ItemGroundPlaced : ItemBase
    {
        public string TemplatePrefab;
        public string Prefab;

        protected override void Load(JSONObject json)
        {
            base.Load(json);
            TemplatePrefab = ItemJsonReader.GetString(json, "template_prefab", string.Empty);
            Prefab = ItemJsonReader.GetString(json, "prefab", string.Empty);
        }
    }
}
