/*
 * Runs a rocket launcher. Its loaded count is kept on the selected FireWeaponItemHolder, and spare
 * rockets sit in the player's inventory under the launcher's Ammo name. Selection spawns the
 * in-hand prefab, initialises its GunController and looks up the rocket item that the ammo name
 * refers to. Each attack spends one loaded rocket, spawns a rocket from the pool in front of the
 * weapon and wears the launcher; an empty launcher only plays its empty sound. A reload click only
 * asks GunController to reload, and ReloadFinished then moves as many rockets as fit from the
 * inventory into the launcher. Every change to the loaded or spare counts is reported through
 * OnAmmoChange.
 */
using System.Collections;
using System.Collections.Generic;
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
    public class RocketLauncherItemController : BaseItemController
    {
        /// <summary>
        /// The selected item cast to its fire-weapon holder, whose AmmoAmount is the launcher's
        /// loaded count.
        /// </summary>
        protected FireWeaponItemHolder SelectedFireWeapon;

        private ItemFirearm _itemRocketLauncher;
        /// <summary>
        /// The ammo item definition from the item pool. It is passed with every OnAmmoChange report
        /// and used to create rockets.
        /// </summary>
        private ItemRocket _itemRocket;

        protected GunController GunController;

        protected override void OnControllerEnable()
        {
            base.OnControllerEnable();
            GameManager.LevelManager.Player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Weapon");
        }

        protected override void OnItemWasSelected(ItemHolder itemHolder)
        {
            SelectedFireWeapon = SelectedItem as FireWeaponItemHolder;
            HandsController.SetAnimation(HandsAnimationType.Idle);

            _itemRocketLauncher = SelectedItem.Item as ItemFirearm;
            // The launcher's Ammo name is used both as the pool key for the rocket item and as the
            // inventory resource name that is counted and removed on reload.
            _itemRocket = FactoryManager.ItemBasePool.GetItem(_itemRocketLauncher.Ammo) as ItemRocket;

            HandsController.InstantiatedWeapon = GameResourcesManager.InstantiateFromReferenceScaleSaving(_itemRocketLauncher.InHandPrefab, HandsController.WeaponPlacer);
            HandsController.SetAnimation(HandsAnimationType.Idle);

            GunController = HandsController.InstantiatedWeapon.GetComponent<GunController>();
            GunController.Initialize(Player);

            if (Player.PlayerEquipmentController.OnAmmoChange != null)
            {
                Player.PlayerEquipmentController.OnAmmoChange(_itemRocketLauncher, SelectedFireWeapon.AmmoAmount, Player.InventoryController.PlayerInventory.GetAmountResourceByName(_itemRocketLauncher.Ammo), _itemRocket);
            }
        }

        public override void ReloadClicked()
        {
            base.ReloadClicked();
            // This only starts the reload. Rockets move later, in ReloadFinished.
            GunController.ReloadWeapon(1.0f);
        }

        public override void ReloadFinished()
        {
            base.ReloadFinished();
            // Counts the rockets that fit: with MaxAmmo 4 and one loaded, three are wanted. A full
            // launcher returns here with nothing changed.
            int neededAmmo = _itemRocketLauncher.MaxAmmo - SelectedFireWeapon.AmmoAmount;
            if (neededAmmo == 0) return;

            int allAmmo = Player.InventoryController.PlayerInventory.GetAmountResourceByName(_itemRocketLauncher.Ammo);
            if (allAmmo == 0) return;

            // Takes the smaller of wanted and carried. With three wanted and ten carried, three
            // are loaded; with three wanted and two carried, two are loaded and none are left.
            if (neededAmmo < allAmmo)
            {
                SelectedFireWeapon.AmmoAmount += neededAmmo;
                Player.InventoryController.PlayerInventory.RemoveAmountResourceByName(_itemRocketLauncher.Ammo, neededAmmo);
            }
            else
            {
                SelectedFireWeapon.AmmoAmount += allAmmo;
                Player.InventoryController.PlayerInventory.RemoveAmountResourceByName(_itemRocketLauncher.Ammo, allAmmo);
            }
            if (Player.PlayerEquipmentController.OnAmmoChange != null)
            {
                Player.PlayerEquipmentController.OnAmmoChange(_itemRocketLauncher, SelectedFireWeapon.AmmoAmount, Player.InventoryController.PlayerInventory.GetAmountResourceByName(_itemRocketLauncher.Ammo), _itemRocket);
            }

            // Flags the bag so it redraws with the lower rocket count.
            Player.InventoryController.PlayerInventory.BagInventory.ChangedAndNeedsRefresh = true;
            Player.PlayerUiController.GameScreenView.QuickSlotsPanel.Refresh();
        }

        public override void AttackClicked()
        {
            base.AttackClicked();

            if (SelectedFireWeapon.AmmoAmount == 0)
            {
                // A dry fire plays the empty sound and returns before any wear or launch.
                GameManager.SoundManager.PlayGameFxForced(_itemRocketLauncher.EmptySound);
                return;
            }

            // The loaded count drops before the launch, so OnAmmoChange already reports the shot
            // as spent.
            SelectedFireWeapon.AmmoAmount--;

            if (Player.PlayerEquipmentController.OnAmmoChange != null)
            {
                Player.PlayerEquipmentController.OnAmmoChange(_itemRocketLauncher, SelectedFireWeapon.AmmoAmount, Player.InventoryController.PlayerInventory.GetAmountResourceByName(_itemRocketLauncher.Ammo), _itemRocket);
            }

            HandsController.SetAnimation(HandsAnimationType.Attack);
            // StartCoroutine runs LaunchRoket up to its wait straight away, so the rocket exists
            // before this method returns.
            StartCoroutine(LaunchRoket());         

            // Every shot that leaves the launcher wears it, using the same formula as melee tool
            // wear.
            UpdateItemConditionOnHit();
        }

        private void UpdateItemConditionOnHit()
        {
            if (_itemRocketLauncher != null && _itemRocketLauncher.IsBreakable)
            {
                SelectedItem.Condition -= _itemRocketLauncher.SelfdestroyPoints / _itemRocketLauncher.MaxConditionPoints;
                if (SelectedItem.Condition < 0.0f)
                {
                    SelectedItem.Condition = 0.0f;
                }

                Player.PlayerUiController.GameScreenView.QuickSlotsPanel.Refresh();

                // At 0.05 or lower, the launcher is taken out of the hands.
                if (SelectedItem.Condition <= 0.05)
                {
                    Player.PlayerEquipmentController.SetEmptyHands();
                }
            }
        }

        private IEnumerator LaunchRoket()
        {
            GameManager.SoundManager.PlayGameFxForced(_itemRocketLauncher.ShotSound);

            RocketController instantiatedRocket = GameManager.LevelManager.RocketPool.CreateRocket(_itemRocket);

            // Viewport y 0.51 aims just above the centre of the screen.
            Ray hitRay = PlayerCamera.ViewportPointToRay(new Vector3(0.5F, 0.51F, 0));
            // The rocket starts two units along the aim from the weapon placer, ahead of the
            // hands.
            instantiatedRocket.transform.position = HandsController.WeaponPlacer.transform.position + hitRay.direction.normalized * 2.0f;
            instantiatedRocket.Init(GameManager, 50.0f, hitRay.direction);

            yield return new WaitForSeconds(0.2f);
        }
    }
}
