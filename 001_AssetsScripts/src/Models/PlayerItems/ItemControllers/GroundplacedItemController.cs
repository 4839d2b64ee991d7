/*
 * Places new objects from an inventory stack of ground-placed items. Selecting such an item spawns
 * its template prefab at the player's carry point as the hands' instantiated object. It also sets
 * up the GroundPlacementRuntimePlaceSelector on that template, using the grid mode kept from
 * earlier toggles. On an attack click, if the selector says the spot is valid, WorldObjectsCreator
 * builds the real object at the template's position and rotation and one item is used up. Farming
 * items and items with no template prefab are skipped in both steps.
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
    public class GroundplacedItemController : BaseItemController
    {
        private GroundPlacementRuntimePlaceSelector _groundPlacementRuntimePlaceSelector;

        //Saves grid mode after grab
        private bool _gridModeState = true;

        protected override void OnControllerEnable()
        {
            base.OnControllerEnable();
            GameManager.LevelManager.Player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Groundplaced");
        }

        protected override void OnItemWasSelected(ItemHolder itemHolder)
        {
            ItemGroundPlaced item = itemHolder.Item as ItemGroundPlaced;
            if (!string.IsNullOrEmpty(item.TemplatePrefab) && !(item is ItemFarming))
            {
                // The template becomes the hands' object, so it sits at the carry point while the
                // player picks a spot.
                HandsController.InstantiatedWeapon = GameResourcesManager.InstantiateFromReferenceScaleSaving(item.TemplatePrefab, Player.WorldInteractionController.CarryObjectPoint);
                // The template prefab must already carry a GroundPlacementRuntimePlaceSelector,
                // because it is only looked up here, not added.
                _groundPlacementRuntimePlaceSelector = HandsController.InstantiatedWeapon.GetComponent<GroundPlacementRuntimePlaceSelector>();
                _groundPlacementRuntimePlaceSelector.Init(Player);
                _groundPlacementRuntimePlaceSelector.SetGridMode(_gridModeState);
            }
        }

        public override void AttackClicked()
        {
            base.AttackClicked();

            ItemGroundPlaced item = SelectedItem.Item as ItemGroundPlaced;
            // Same test as in OnItemWasSelected, so the selector is only used for items that
            // created one.
            if (!string.IsNullOrEmpty(item.TemplatePrefab) && !(item is ItemFarming))
            {
                // An invalid spot does nothing: no object is created and no item is spent.
                if (_groundPlacementRuntimePlaceSelector.CanPlaceHere())
                {
                    CreateBaseGroundObject(item, _groundPlacementRuntimePlaceSelector.gameObject);
                }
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

            _gridModeState = state;

            if (_groundPlacementRuntimePlaceSelector != null)
            {
                _groundPlacementRuntimePlaceSelector.SetGridMode(_gridModeState);
            }
        }

        private void CreateBaseGroundObject(ItemBase item, GameObject referenceObj)
        {
            // Position and rotation are copied from the template, so the placed object matches the
            // preview, including any turns from RotateClicked.
            GameManager.LevelManager.WorldObjectsCreator.CreateGroundPlacementObject(item as ItemGroundPlaced, referenceObj.transform.position, referenceObj.transform.rotation.eulerAngles);
            // One item from the selected stack is spent per object placed.
            ReduceItemAmount(1);
        }
    }
}
