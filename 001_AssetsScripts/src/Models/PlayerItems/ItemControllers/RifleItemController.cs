/*
 * Rifle variant of FireWeaponController that only changes reloading. A reload click plays the
 * hands' reload animation and then asks GunController to reload with 3.0, twice the value the
 * pistol controller passes. Selection, firing and ammo handling all come from the base class.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers.PlayerActions;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Controllers.WeaponControllers;
using Assets.Scripts.Controllers.World.Spawn;
using Assets.Scripts.Controllers.World.Underwater;
using Assets.Scripts.EnumTypes;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.SpecialItems;
using Assets.Scripts.Models.PlayerItems.ItemControllers;
using Drawings.DrawModes;
using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    public class RifleItemController : FireWeaponController
    {
        public override void ReloadClicked()
        {
            base.ReloadClicked();

            HandsController.SetAnimation(HandsAnimationType.Reload);
            GunController.ReloadWeapon(3.0f);
        }
    }
}
