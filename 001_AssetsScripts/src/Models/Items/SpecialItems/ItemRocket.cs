namespace Assets.Scripts.Models.Items.SpecialItems
{
    /// <summary>
    /// The rocket launcher's round. It explodes on impact and hits with DamagePoints.
    /// </summary>
    public class ItemRocket : ItemAmmo
    {
        public string ExplosionSound { get; private set; }

        public new static ItemBase GetModel(JSONObject json)
        {
            return Create<ItemRocket>(json);
        }

        protected override void Load(JSONObject json)
        {
            base.Load(json);
            ExplosionSound = ItemJsonReader.GetString(json, "explosion_sound", string.Empty);
        }
    }
}
