/*
 * Lets the player carry an existing world object and set it back down. SetGrabbedItem attaches a
 * GroundPlacementRuntimePlaceSelector to the grabbed object and primes it with the player and the
 * remembered grid mode. It then switches the object's collider off. RotateClicked and GridClicked
 * forward to that selector while it exists. PlaceItem undoes the grab: it destroys the selector,
 * turns the collider back on and tells the player's world interaction controller to place the
 * moveable object. PlaceItem runs on an attack click, after which the hands are emptied, and
 * whenever the controller is disabled.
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
    public class GrabItemController : BaseItemController
    {
        /// <summary>
        /// Added to the grabbed object in SetGrabbedItem and removed again in PlaceItem.
        /// RotateClicked and GridClicked do nothing while it is null.
        /// </summary>
        private GroundPlacementRuntimePlaceSelector _groundPlacementRuntimePlaceSelector;
        /// <summary>
        /// Kept so PlaceItem can re-enable it. It is cleared afterwards, so a second PlaceItem
        /// leaves the collider alone.
        /// </summary>
        private Collider _grabbedItemCollider;

        //Saves grid mode after grab
        private bool _gridModeState = true;        

        protected override void OnControllerEnable()
        {
            base.OnControllerEnable();
            // Uses the same HUD mode as the ground-placement controller.
            GameManager.LevelManager.Player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Groundplaced");
        }

        protected override void OnControllerDisable()
        {
            // Disabling the controller places the carried object too, so its collider is turned
            // back on.
            PlaceItem();
        }

        public override void AttackClicked()
        {
            base.AttackClicked();

            PlaceItem();
            // Placing ends the grab, so the hands are emptied afterwards.
            Player.PlayerEquipmentController.SetEmptyHands();
        }

        public void SetGrabbedItem(Transform grabbedTransform)
        {
            _grabbedItemCollider = grabbedTransform.GetComponent<Collider>();
            _groundPlacementRuntimePlaceSelector = grabbedTransform.gameObject.AddComponent<GroundPlacementRuntimePlaceSelector>();
            // This is the pivot's height above the bottom of the collider bounds. For example,
            // pivot y 1.0, bounds centre 1.5 and size 2 give a bottom of 0.5, so 1.0 - 1.5 + 1.0 =
            // 0.5. An object without a collider keeps its pivot on the ground.
            if (_grabbedItemCollider != null)
            {
                _groundPlacementRuntimePlaceSelector.ObjectHeight = grabbedTransform.position.y - _grabbedItemCollider.bounds.center.y + _grabbedItemCollider.bounds.size.y / 2.0f;
            }
            _groundPlacementRuntimePlaceSelector.Init(Player);
            // Applies the grid mode remembered from the last GridClicked, which stays true until
            // it is toggled.
            _groundPlacementRuntimePlaceSelector.SetGridMode(_gridModeState);

            if (_grabbedItemCollider != null)
            {
                // Turned off only after ObjectHeight has been read, because Unity reports empty
                // bounds for a disabled collider.
                _grabbedItemCollider.enabled = false;
            }
        }

        public override void RotateClicked()
        {
            base.RotateClicked();

            if (_groundPlacementRuntimePlaceSelector != null)
            {
                _groundPlacementRuntimePlaceSelector.RotateTemplate(15.0f);
            }
        }

        public override void GridClicked(bool state)
        {
            base.GridClicked(state);
            // Stored even when nothing is grabbed, so the next SetGrabbedItem starts in this mode.
            _gridModeState = state;

            if (_groundPlacementRuntimePlaceSelector != null)
            {
                _groundPlacementRuntimePlaceSelector.SetGridMode(_gridModeState);
            }
        }

        private void PlaceItem()
        {
            if (_groundPlacementRuntimePlaceSelector != null)
            {
                // Removing the selector component stops it from driving the object, but the object
                // itself stays in the world.
                Object.Destroy(_groundPlacementRuntimePlaceSelector);
            }

            if (_grabbedItemCollider != null)
            {
                _grabbedItemCollider.enabled = true;
                _grabbedItemCollider = null;
            }

            PlayerWorldInteractionController playerWorldInteractionController = GameManager.LevelManager.Player.WorldInteractionController;
            if (playerWorldInteractionController != null)
            {
                // Finishing the placement is left to the world interaction controller, and this
                // step is skipped if the player has none.
                playerWorldInteractionController.PlaceMoveableObject();
            }
        }
    }
}
