/*
 * Reads a firearm item from JSON. GetModel builds it through Create, and Load adds the firearm
 * fields after the base handy-item fields.
 */
using System;

namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// A gun. Its magazine holds MaxAmmo rounds of the item named by Ammo.
    /// </summary>
    public class ItemFirearm : ItemHandy
    {
        public WeaponCategory Category;
        public string Ammo;
        public int MaxAmmo;
        public string ShotSound;
        public string EmptySound;

        public static ItemBase GetModel(JSONObject json)
        {
            return Create<ItemFirearm>(json);
        }

        protected override void Load(JSONObject json)
        {
            base.Load(json);
            // The category string is matched case-insensitively, so "rifle" gives Rifle; a name
            // outside WeaponCategory makes Enum.Parse throw.
            Category = (WeaponCategory)Enum.Parse(typeof(WeaponCategory), json["category"].str, true);
            Ammo = json["ammo"].str;
            // A missing max_ammo defaults to one round, and missing sounds default to empty
            // strings.
            MaxAmmo = ItemJsonReader.GetInt(json, "max_ammo", 1);
            ShotSound = ItemJsonReader.GetString(json, "shot_sound", string.Empty);
            EmptySound = ItemJsonReader.GetString(json, "empty_sound", string.Empty);
        }
    }
}
