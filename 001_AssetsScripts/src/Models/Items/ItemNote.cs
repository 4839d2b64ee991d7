namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// A note the player can read; Title and Subtitle are localization keys.
    /// </summary>
    public class ItemNote : ItemBase
    {
        public string Title;
        public string Subtitle;

        public static ItemBase GetModel(JSONObject json)
        {
            return Create<ItemNote>(json);
        }

        protected override void Load(JSONObject json)
        {
            base.Load(json);
            Title = ItemJsonReader.GetString(json, "title", string.Empty);
            Subtitle = ItemJsonReader.GetString(json, "subtitle", string.Empty);
        }
    }
}
