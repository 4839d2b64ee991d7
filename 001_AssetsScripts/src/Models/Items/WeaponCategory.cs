/*
 * Firearm categories; ItemFirearm parses its category key into one of these.
 */
namespace Assets.Scripts.Models.Items
{
    public enum WeaponCategory
    {
        Pistol,
        Rifle,
        RocketLauncher
    }
}
