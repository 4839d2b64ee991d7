namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// A raw material. Conversion is null when the resource cannot be converted.
    /// </summary>
    public class ItemResource : ItemBase
    {
        public ResourceConversion Conversion { get; private set; }

        public static ItemBase GetModel(JSONObject json)
        {
            return Create<ItemResource>(json);
        }

        protected override void Load(JSONObject json)
        {
            base.Load(json);
            if (json.HasField("conversion"))
            {
                Conversion = new ResourceConversion(json["conversion"]);
            }
        }
    }
}
