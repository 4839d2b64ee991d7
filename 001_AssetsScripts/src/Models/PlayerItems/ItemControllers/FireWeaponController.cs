/*
 * Drives a pistol or rifle once it is selected. Selection caches the weapon's holder, firearm
 * model and ammo model, spawns the in-hand prefab and initialises its GunController. After that,
 * attack clicks and finished reloads change the loaded rounds kept on the holder. Each shot spends
 * one round, plays a sound, raycasts from the screen centre and, for breakable guns, lowers
 * condition. ReportAmmo pushes the loaded and carried counts to the equipment controller after
 * each change. OnItemWasSelected must run before the other methods, which use its cached fields.
 */
using System;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Controllers.WeaponControllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.EnumTypes;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    /// <summary>
    /// Pistols and rifles. The loaded rounds live on the FireWeaponItemHolder; a shot hits what is
    /// under the screen centre and wears the gun; a finished reload fills the magazine from the
    /// inventory.
    /// </summary>
    public class FireWeaponController : BaseItemController
    {
        private const float SHOT_DISTANCE = 100.0f;

        protected GunController GunController;

        private FireWeaponItemHolder _selectedFireWeapon;
        private ItemFirearm _firearm;
        private ItemAmmo _ammo;

        protected override void OnControllerEnable()
        {
            base.OnControllerEnable();
            GameManager.LevelManager.Player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Weapon");
        }

        protected override void OnItemWasSelected(ItemHolder itemHolder)
        {
            // Selection expects a FireWeaponItemHolder whose item is an ItemFirearm.
            _selectedFireWeapon = itemHolder as FireWeaponItemHolder;
            _firearm = itemHolder.Item as ItemFirearm;
            // The ammo model is looked up by the firearm's Ammo name and is only passed on through
            // OnAmmoChange.
            _ammo = FactoryManager.ItemBasePool.GetItem(_firearm.Ammo) as ItemAmmo;

            HandsController.InstantiatedWeapon = GameResourcesManager.InstantiateFromReferenceScaleSaving(_firearm.InHandPrefab, HandsController.WeaponPlacer);
            HandsController.SetAnimation(HandsAnimationType.Idle);

            GunController = HandsController.InstantiatedWeapon.GetComponent<GunController>();
            GunController.Initialize(Player);
            // The counts are reported at once, so listeners get them for the newly selected gun.
            ReportAmmo();
        }

        public override void AttackClicked()
        {
            base.AttackClicked();

            // An empty magazine only plays the empty sound; it does not start a reload.
            if (_selectedFireWeapon.AmmoAmount == 0)
            {
                GameManager.SoundManager.PlayGameFxForced(_firearm.EmptySound);
                return;
            }

            // The round is spent before the raycast, so a miss still costs ammo.
            _selectedFireWeapon.AmmoAmount--;
            ReportAmmo();
            HandsController.SetAnimation(HandsAnimationType.Attack);
            GameManager.SoundManager.PlayGameFxForced(_firearm.ShotSound);

            Ray ray = PlayerCamera.ViewportPointToRay(new Vector3(0.5F, 0.5F, 0));
            RaycastHit hit;
            if (Player.WorldInteractionController.RaycastIgnorePlayer(ray, out hit, SHOT_DISTANCE) && hit.collider != null)
            {
                IHitable hitable = hit.collider.gameObject.GetComponent<IHitable>();
                if (hitable != null)
                {
                    hitable.Hit(_firearm, 1.0f);
                }
            }

            if (_firearm.IsBreakable)
            {
                // Wear per shot is SelfdestroyPoints / MaxConditionPoints, clamped at 0; for
                // example, 2 of 100 points lowers condition from 1.0 to 0.98.
                SelectedItem.Condition = Mathf.Max(0.0f, SelectedItem.Condition - _firearm.SelfdestroyPoints / _firearm.MaxConditionPoints);
                Player.PlayerUiController.GameScreenView.QuickSlotsPanel.Refresh();
                // At 0.05 or below, the gun is put away and the hands become empty.
                if (SelectedItem.Condition <= 0.05)
                {
                    Player.PlayerEquipmentController.SetEmptyHands();
                }
            }
        }

        /// <summary>
        /// Moves as many rounds as the magazine lacks, or as the inventory has if that is fewer.
        /// </summary>
        public override void ReloadFinished()
        {
            base.ReloadFinished();

            PlayerInventory inventory = Player.InventoryController.PlayerInventory;
            // With MaxAmmo 30, 12 loaded and 10 carried, this gives min(18, 10) = 10 rounds; a
            // full magazine or no carried rounds gives zero and stops the reload.
            int rounds = Math.Min(_firearm.MaxAmmo - _selectedFireWeapon.AmmoAmount, inventory.GetAmountResourceByName(_firearm.Ammo));
            if (rounds <= 0)
            {
                return;
            }

            _selectedFireWeapon.AmmoAmount += rounds;
            // The removal uses the same count, already capped by the carried amount.
            inventory.RemoveAmountResourceByName(_firearm.Ammo, rounds);
            ReportAmmo();
            // The bag is flagged and the quick slots redrawn because the carried ammo count
            // changed.
            inventory.BagInventory.ChangedAndNeedsRefresh = true;
            Player.PlayerUiController.GameScreenView.QuickSlotsPanel.Refresh();
        }

        private void ReportAmmo()
        {
            // Nothing is sent when no listener is attached.
            if (Player.PlayerEquipmentController.OnAmmoChange != null)
            {
                Player.PlayerEquipmentController.OnAmmoChange(_firearm, _selectedFireWeapon.AmmoAmount, Player.InventoryController.PlayerInventory.GetAmountResourceByName(_firearm.Ammo), _ammo);
            }
        }
    }
}
