/*
 * Runs a fishing rod: it draws a line from the rod tip to a point below it, detects bites from
 * nearby fish and handles catches. LateUpdate draws the line each frame and, while its retry timer
 * is clear, casts a three-unit ray down from the rod tip. Over water, with the player above the
 * surface, the line end snaps to the water, and a nearby fish opens a two-second bite window. An
 * attack during that window may catch the fish. ReleaseFish then holds it on the line for about a
 * second before freeing it and adding one raw_sea_bream to the inventory. The LineRenderer is
 * built on first enable, hidden on disable and destroyed with this component.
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
    public class RodItemController : BaseItemController
    {
        /// <summary>
        /// End of the line in world space. Vector3.zero means it is not set yet, and LateUpdate
        /// then puts it three units below the tip.
        /// </summary>
        public Vector3 PrevInWaterPos { set; get; }

        private Transform _fishingRodEnd;
        private LineRenderer _rope;
        /// <summary>
        /// Countdown before the next downward raycast after one misses water. The cast runs only
        /// while this is zero or less.
        /// </summary>
        private float _refreshTimer;
        /// <summary>
        /// Time left in the current bite window. A positive value means a fish is on the hook, and
        /// -1 marks a catch just made.
        /// </summary>
        private float _fishOnTheHookTime;

        protected override void OnControllerEnable()
        {
            base.OnControllerEnable();
            GameManager.LevelManager.Player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Simple");

            // The rope and tip are set up only on the first enable; later enables reuse them.
            if (_rope == null)
            {
                _fishingRodEnd = HandsController.WeaponPlacer.transform;
                PrevInWaterPos = Vector3.zero;
                PrepareLine();
            }
            
            _rope.enabled = true;
        }

        protected override void OnItemWasSelected(ItemHolder itemHolder)
        {
            HandsController.SetAnimation(HandsAnimationType.Idle);
        }

        public override void AttackClicked()
        {
            base.AttackClicked();

            HandsController.SetAnimation(HandsAnimationType.Attack);

            FishSpawnController fishContr = GameManager.LevelManager.FishSpawnController;
            if (fishContr.NearFish != null && _fishOnTheHookTime > 0.0f && fishContr.FishSpawnCount > 0)
            {
                // Random.Range with ints excludes the top value, so rolls of 66 to 99 succeed,
                // giving a 34% catch chance per click during a bite.
                if (Random.Range(0, 100) > 65)
                {
                    fishContr.FishSpawnCount -= 1;
                    _fishOnTheHookTime = -1.0f;
                    // Started before NearFish is cleared, because ReleaseFish reads NearFish
                    // before its first yield, and StartCoroutine runs that part immediately.
                    StartCoroutine(ReleaseFish(fishContr.NearFish));
                    fishContr.NearFish.IsDead = true;
                    fishContr.NearFish = null;
                }
            }
        }

        private IEnumerator ReleaseFish(FishController fish)
        {
            Transform fishTransf = GameManager.LevelManager.FishSpawnController.NearFish.transform;
            fishTransf.parent = _fishingRodEnd;
            // Tilts the fish by -90 on x relative to the rod tip while it hangs on the line.
            fishTransf.localEulerAngles = new Vector3(-90.0f, 0.0f, 0.0f);

            float timerTemp = 1.0f;
            while (timerTemp > 0.0f)
            {
                // Pins the fish to the line end every frame for about one second of frame time,
                // overriding its parented position.
                fishTransf.position = PrevInWaterPos;
                timerTemp -= Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }

            fish.IsDead = true;
            fish.NeedToBeFree = true;
            fishTransf.parent = null;
            // Unparented and moved to the world origin once the catch is over.
            fishTransf.position = Vector3.zero;
            fishTransf.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
            // The catch adds raw_sea_bream whatever fish was hooked.
            GameManager.LevelManager.Player.InventoryController.PlayerInventory.AddItem(FactoryManager.ItemHolderFactory.GetItem("raw_sea_bream", 1, 1.0f));
        }

        private void PrepareLine()
        {
            GameObject go = new GameObject();
            go.transform.position = Vector3.zero;
            go.AddComponent<LineRenderer>();

            _rope = go.GetComponent<LineRenderer>();
            // The material is created here for each rope, so OnDestroy has to destroy it
            // separately from the rope object.
            _rope.material = new Material(Shader.Find("Particles/Additive"));
            Color col = new Color(0.3f, 0.3f, 0.3f, 0.5f);
            _rope.SetColors(col, col);
            _rope.SetWidth(0.025f, 0.025f);
        }

        private void LateUpdate()
        {
            if (_rope != null && _rope.enabled)
            {
                // Zero is the unset marker, so the first frame draws a straight drop of three
                // units.
                if (PrevInWaterPos == Vector3.zero)
                {
                    PrevInWaterPos = _fishingRodEnd.position + Vector3.down * 3.0f;
                }

                // The line is drawn to the previous frame's end point, which the steps below then
                // recompute.
                _rope.SetPosition(0, _fishingRodEnd.position);
                _rope.SetPosition(1, PrevInWaterPos);
                // Reset to a plain drop every frame. Only a water hit in this frame moves it up to
                // the surface.
                PrevInWaterPos = _fishingRodEnd.position + Vector3.down * 3.0f;

                if (_refreshTimer <= 0.0f)
                {
                    Ray r = new Ray(_fishingRodEnd.position, Vector3.down);
                    RaycastHit hit;

                    if (Physics.Raycast(r, out hit, 3.0f))
                    {
                        // Casting while the player is underwater, or hitting anything that is not
                        // a WaterVolumeController, pauses raycasts for two seconds.
                        if (hit.collider.GetComponent<WaterVolumeController>() != null && !Player.PlayerStatsController.IsUnderWater)
                        {
                            PrevInWaterPos = hit.point;

                            // A bite starts only when no window is running, so a fish that stays
                            // near starts a new window as soon as the last one runs out.
                            if (GameManager.LevelManager.FishSpawnController.NearFish != null && _fishOnTheHookTime <= 0.0f)
                            {
                                _fishOnTheHookTime = 2.0f;
                                HandsController.SetAnimation(HandsAnimationType.Custom);
                            }

                            if (_fishOnTheHookTime > 0.0f)
                            {
                                // The window counts down only on frames where the raycast runs and
                                // finds water.
                                _fishOnTheHookTime -= Time.deltaTime;
                            }
                        }
                        else
                        {
                            _refreshTimer = 2.0f;
                        }
                    }
                    else
                    {
                        _refreshTimer = 2.0f;
                    }
                }

                else
                {
                    _refreshTimer -= Time.deltaTime;
                }
            }
        }

        protected override void OnControllerDisable()
        {
            base.OnControllerDisable();
            // The rope is hidden, not destroyed, so enabling the controller again shows it.
            _rope.enabled = false;
        }

        private void OnDestroy()
        {
            if (_rope != null)
            {
                // Both the created material and the separate rope GameObject are destroyed here
                // along with this component.
                Destroy(_rope.material);
                Destroy(_rope.gameObject);
            }
        }
    }
}
