/*
 * Pistol variant of FireWeaponController. After selection it renames the in-hand object "gun". A
 * reload click plays the hands' reload animation and then asks GunController to reload with 1.5,
 * half the value the rifle controller passes.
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
    public class PistolItemController : FireWeaponController
    {
        protected override void OnItemWasSelected(ItemHolder itemHolder)
        {
            base.OnItemWasSelected(itemHolder);
            HandsController.InstantiatedWeapon.name = "gun";
        }

        public override void ReloadClicked()
        {
            base.ReloadClicked();

            // The reload animation starts before GunController is asked to reload.
            HandsController.SetAnimation(HandsAnimationType.Reload);
            GunController.ReloadWeapon(1.5f);
        }
    }
}
