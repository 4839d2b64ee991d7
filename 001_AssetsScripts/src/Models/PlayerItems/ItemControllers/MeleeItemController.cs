/*
 * Drives hand-held melee items such as tools and torches. Selecting an item spawns its in-hand
 * prefab at the weapon placer and caches the item as a tool or a torch where it is one. An attack
 * click starts a MeleeAttack action and hooks OnMeleeAttack to its OnAttackTime event, so the hit
 * is resolved at that point of the swing rather than at the click. The hit casts a short ray from
 * the screen centre and damages whatever IHitable it finds. It then plays a sound picked from the
 * target's material and wears the tool. A held torch never attacks and instead wears down over
 * time in ManualUpdate.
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
    public class MeleeItemController : BaseItemController
    {
        /// <summary>
        /// Reach of a swing, in world units along the camera ray.
        /// </summary>
        private const float MELEE_ATTACK_DISTANCE = 3.0f;
        /// <summary>
        /// Null unless the selected item is an ItemTool. Only tools lose condition per hit.
        /// </summary>
        private ItemTool _toolItem;
        /// <summary>
        /// Null unless the selected item is an ItemTorch. A torch burns down on each update instead
        /// of attacking.
        /// </summary>
        private ItemTorch _torch;

        protected override void OnControllerEnable()
        {
            base.OnControllerEnable();
            GameManager.LevelManager.Player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Simple");
        }

        protected override void OnItemWasSelected(ItemHolder itemHolder)
        {
            ItemHandy item = itemHolder.Item as ItemHandy;
            HandsController.InstantiatedWeapon = GameResourcesManager.InstantiateFromReferenceScaleSaving(item.InHandPrefab, HandsController.WeaponPlacer);
            HandsController.SetAnimation(HandsAnimationType.Idle);
            _toolItem = SelectedItem.Item as ItemTool;
            _torch = SelectedItem.Item as ItemTorch;
        }

        public override void AttackClicked()
        {
            base.AttackClicked();
            // Torches never swing, so there is no animation, no action and no hit.
            if (SelectedItem.Item is ItemTorch) return;

            HandsController.SetAnimation(HandsAnimationType.Attack);
            // Each click replaces the player's current action with a fresh MeleeAttack.
            // OnMeleeAttack is subscribed to its OnAttackTime event right after Init.
            Player.CurrentPlayerAction = new MeleeAttack();
            Player.CurrentPlayerAction.Init();
            (Player.CurrentPlayerAction as MeleeAttack).OnAttackTime += OnMeleeAttack;
        }

        private void OnMeleeAttack()
        {
            if (SelectedItem != null)
            {
                // Items without damage points make no hit and no sound.
                if (SelectedItem.Item.DamagePoints > 0.0f)
                {
                    // No hit is made while the player panel is open.
                    if (!Player.PlayerUiController.GameScreenView.PlayerPanel.IsShowing)
                    {
                        // Viewport point (0.5, 0.5) is the centre of the screen, so the swing goes
                        // where the camera looks.
                        Ray ray = PlayerCamera.ViewportPointToRay(new Vector3(0.5F, 0.5F, 0));
                        RaycastHit hit;
                        // A ray that finds nothing within three units plays the air sound.
                        if (Player.WorldInteractionController.RaycastIgnorePlayer(ray, out hit, MELEE_ATTACK_DISTANCE))
                        {
                            if (hit.collider != null)
                            {
                                GameObject instObject = hit.collider.gameObject;
                                IHitable hitableInterface = instObject.GetComponent<IHitable>();

                                // A collider without IHitable may carry a HitableReference to
                                // another object, and that object's IHitable takes the hit
                                // instead.
                                if (hitableInterface == null)
                                {
                                    HitableReference hitableReference = instObject.GetComponent<HitableReference>();
                                    if (hitableReference != null)
                                    {
                                        hitableInterface = hitableReference.HitableObject.GetComponent<IHitable>();
                                    }
                                }

                                if (hitableInterface != null)
                                {
                                    // The sound is chosen before the hit, from the target's
                                    // material type.
                                    PlayHitSound(hitableInterface.GetMaterialType());

                                    hitableInterface.Hit(SelectedItem.Item, 1.0f);
                                    // Tool wear is only charged when something hitable was struck.
                                    UpdateItemConditionOnHit();

                                    if (hitableInterface != null)
                                    {
                                        if (hitableInterface.NeedShowDamage())
                                        {
                                            // Negative HP is shown as zero, so a target left at -3
                                            // of 50 reads 0/50.
                                            var fullText = Mathf.Max(0, hitableInterface.GetHp()) + "/" + hitableInterface.GetMaxHp();
                                            Player.PlayerUiController.ShowLogText(fullText);
                                        }
                                    }                                    
                                }
                                else
                                {
                                    // Hitting something that is not hitable sounds the same as a
                                    // swing through the air.
                                    PlayHitSound(MaterialType.None);
                                }
                            }
                        }
                        else
                        {
                            PlayHitSound(MaterialType.None);
                        }
                    }
                }
            }
        }

        private void UpdateItemConditionOnHit()
        {
            // Non-tools and unbreakable tools keep their condition.
            if (_toolItem != null && _toolItem.IsBreakable)
            {
                // Each hit removes SelfdestroyPoints divided by MaxConditionPoints from Condition,
                // which is then clamped at zero.
                SelectedItem.Condition -= _toolItem.SelfdestroyPoints / _toolItem.MaxConditionPoints;
                if (SelectedItem.Condition < 0.0f)
                {
                    SelectedItem.Condition = 0.0f;
                }

                Player.PlayerUiController.GameScreenView.QuickSlotsPanel.Refresh();

                // At 0.05 or lower, the item is taken out of the hands.
                if (SelectedItem.Condition <= 0.05)
                {
                    Player.PlayerEquipmentController.SetEmptyHands();
                }
            }
        }

        private void PlayHitSound(MaterialType matType)
        {
            ItemTool tool = SelectedItem.Item as ItemTool;
            // Only tools have hit sounds. Other melee items stay silent, and so do MaterialType
            // values other than the four checked.
            if (tool != null)
            {
                if (matType == MaterialType.Wood)
                {
                    GameManager.SoundManager.PlayGameFx(tool.AttackWoodSound);
                }
                else if (matType == MaterialType.Stone)
                {
                    GameManager.SoundManager.PlayGameFx(tool.AttackStoneSound);
                }
                else if (matType == MaterialType.Meat)
                {
                    GameManager.SoundManager.PlayGameFx(tool.AttackBodySound);
                }
                else if (matType == MaterialType.None)
                {
                    GameManager.SoundManager.PlayGameFx(tool.AttackAirSound);
                }
            }
        }

        public override void ManualUpdate(float deltaTime)
        {
            base.ManualUpdate(deltaTime);

            if (_torch != null)
            {
                // The per-hit wear rate is scaled by deltaTime, so a torch loses the same amount
                // per second at any frame rate.
                SelectedItem.Condition -= (_torch.SelfdestroyPoints / _torch.MaxConditionPoints) * deltaTime;
                if (SelectedItem.Condition < 0.0f)
                {
                    SelectedItem.Condition = 0.0f;
                }

                Player.PlayerUiController.GameScreenView.QuickSlotsPanel.Refresh();

                if (SelectedItem.Condition <= 0.05)
                {
                    // A burnt-down torch is taken out of the hands, the same way as a worn-out
                    // tool.
                    Player.PlayerEquipmentController.SetEmptyHands();
                }
            }
        }
    }
}
