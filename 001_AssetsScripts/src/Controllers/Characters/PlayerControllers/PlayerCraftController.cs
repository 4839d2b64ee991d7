using System.Collections.Generic;
using Assets.Scripts.Models.FactoryManager;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Items;
using Assets.Scripts.UI.GameUi.Craft;
using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    /// <summary>
    /// Tracks the workbenches the player stands at; the last one reached is the current one.
    /// The craft HUD's workbench marker shows while there is one. Runs one craft at a time
    /// over the item's craft time, with the HUD's progress widget showing it.
    /// </summary>
    public class PlayerCraftController
    {
        private readonly List<WorkbenchController> _workbenches = new List<WorkbenchController>();
        private readonly PlayerViewController _player;
        private ItemBase _craftingItem;
        private float _craftTimePassed;

        public PlayerCraftController(GameManager gameManager)
        {
            _player = gameManager.LevelManager.Player;
        }

        public WorkbenchController CurrentWorkbench { get; private set; }

        public bool IsCrafting
        {
            get { return _craftingItem != null; }
        }

        private CraftProgressWidget ProgressWidget
        {
            get { return _player.PlayerUiController.GameScreenView.CraftHud.CraftProgressWidget; }
        }

        /// <summary>
        /// Takes the recipe's resources from the inventory and starts the craft; false, taking
        /// nothing, when there are too few.
        /// </summary>
        public bool StartCraft(ItemBase item)
        {
            var inventory = _player.InventoryController.PlayerInventory;
            foreach (var ingredient in item.Recipe)
            {
                if (inventory.GetAmountResourceByName(ingredient.Key) < ingredient.Value)
                {
                    return false;
                }
            }
            foreach (var ingredient in item.Recipe)
            {
                inventory.RemoveAmountResourceByName(ingredient.Key, ingredient.Value);
            }
            _craftingItem = item;
            _craftTimePassed = 0f;
            ProgressWidget.Enable();
            ProgressWidget.SetProgress(0f);
            return true;
        }

        public void SetWorkbench(WorkbenchController workbenchController)
        {
            _workbenches.Remove(workbenchController);
            _workbenches.Add(workbenchController);
            RefreshCurrentWorkbench();
        }

        public void UnsetWorkbench(WorkbenchController workbenchController)
        {
            _workbenches.Remove(workbenchController);
            RefreshCurrentWorkbench();
        }

        /// <summary>
        /// A workbench destroyed while the player stood at it no longer counts. The running craft
        /// advances and ends once its time has passed.
        /// </summary>
        public void ManualUpdate(float deltaTime)
        {
            if (_workbenches.RemoveAll(workbench => workbench == null) > 0)
            {
                RefreshCurrentWorkbench();
            }
            if (_craftingItem == null)
            {
                return;
            }
            _craftTimePassed += deltaTime;
            if (_craftTimePassed < _craftingItem.CraftTime)
            {
                ProgressWidget.SetProgress(_craftTimePassed / _craftingItem.CraftTime);
                return;
            }
            FinishCraft();
        }

        /// <summary>
        /// A ground-placed item is built in front of the player, where it can be used; any other
        /// goes into the inventory, or onto the ground when it does not fit.
        /// </summary>
        private void FinishCraft()
        {
            ItemBase item = _craftingItem;
            _craftingItem = null;
            ProgressWidget.Disable();
            if (item is ItemGroundPlaced || !_player.InventoryController.PlayerInventory.AddItem(ItemHolderFactory.CreateItemHolder(item, 1, 1f)))
            {
                _player.CreateWorldObjectFromRecipe(item, Vector3.zero);
            }
        }

        private void RefreshCurrentWorkbench()
        {
            CurrentWorkbench = _workbenches.Count > 0 ? _workbenches[_workbenches.Count - 1] : null;
            _player.PlayerUiController.GameScreenView.CraftHud.WorkbenchMarker.SetActive(CurrentWorkbench != null);
        }
    }
}
