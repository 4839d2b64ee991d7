/*
 * Hosts the player's controllers and runs them each frame. Init builds or fetches the movement,
 * camera, stats, interaction, inventory, input and equipment controllers and only then marks the
 * object Initialized. LinkPlayerUi adds the UI separately, and stats, sleep, death and
 * world-object creation need it. Update does nothing until Initialized and while the stats report
 * the player inactive. Other code reaches the player through the public methods at the bottom,
 * which forward to these controllers.
 */
using System;
using Assets.Scripts.Controllers.Characters.PlayerControllers.PlayerActions;
using Assets.Scripts.Controllers.PlayerControls;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models;
using Assets.Scripts.Models.FactoryManager;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.PlayerItems;
using Assets.Scripts.UI.GameUi.HUD;
using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    public class PlayerViewController: MonoBehaviour
    {
        public Transform CachedTransform { get; private set; }
        public GameManager GameManager { get; protected set; }

        public PlayerDataSerializationController DataSerializationController { get; private set; }
        public PlayerMovementController PlayerMovementController { get; private set; }
        public PlayerCraftController CraftController { get; protected set; }
        public PlayerCameraFxController PlayerCameraFxController { get; private set; }
        public PlayerStatsController PlayerStatsController { get; protected set; }
        public PlayerWorldInteractionController WorldInteractionController { get; protected set; }
        public PlayerInventoryController InventoryController { get; protected set; }
        
        public InputController InputController { get; protected set; }
        public PlayerEquipmentController PlayerEquipmentController { get; private set; }
        public PlayerUiController PlayerUiController { get; private set; }

        public bool Initialized { get; private set; }

        public BasePlayerAction CurrentPlayerAction { get; set; }

        public void Init(GameManager gameManager)
        {
            GameManager = gameManager;
            // Set before PlayerMovementController.Initialize, which reads it through
            // ResetPrevPosition.
            CachedTransform = transform;

            // The movement and equipment controllers are components on this GameObject; the rest
            // are plain objects built with the GameManager.
            PlayerMovementController = gameObject.GetComponent<PlayerMovementController>();
            PlayerMovementController.Initialize(GameManager);
            DataSerializationController = new PlayerDataSerializationController(GameManager);
            CraftController = new PlayerCraftController(GameManager);

            // Camera
            PlayerCameraFxController = new PlayerCameraFxController(GameManager);
            PlayerCameraFxController.InitializeScreenEffectsController();

            PlayerStatsController = new PlayerStatsController(GameManager);
            WorldInteractionController = new PlayerWorldInteractionController(GameManager);
            InventoryController = new PlayerInventoryController(GameManager);

            InputController = new InputController(GameManager);

            PlayerEquipmentController = gameObject.GetComponent<PlayerEquipmentController>();
            PlayerEquipmentController.Initialize(GameManager);

            // Set last so that Update never runs with half-built controllers.
            Initialized = true;
        }

        public void LinkPlayerUi()
        {
            // PlayerUiController is null until this call; SetEmptyHands runs after the UI exists.
            PlayerUiController = gameObject.AddComponent<PlayerUiController>();
            PlayerUiController.Init(GameManager);
            PlayerEquipmentController.SetEmptyHands();
        }

        /// <summary>
        /// Starts the new-game clock and play-time counter, gives the starting knife, water and
        /// canned fish, and resets the air drop day.
        /// </summary>
        public void SetNewGameSettings()
        {
            PlayerStatsController.StartGameTime = DateTime.Now;
            PlayerStatsController.TotalSecondsPlayed = 0;
            InventoryController.PlayerInventory.QuickSlots.Add(ItemHolderFactory.GetItem("knife", 1, 1f));
            InventoryController.PlayerInventory.QuickSlots.Add(ItemHolderFactory.GetItem("water_bottle", 5, 1f));
            InventoryController.PlayerInventory.AddItem(ItemHolderFactory.GetItem("canned_food_fish", 4, 1f));
            PlayerStatsController.LastAirDropDay = 0;
        }

        void Update()
        {
            OnUpdate(Time.deltaTime);
        }

        protected void OnUpdate(float deltaTime)
        {
            if (!Initialized)
                return;

            // When dead or asleep, no stats, interaction, movement, input or crafting update runs.
            if (!PlayerStatsController.IsPlayerActive())
                return;

            // Stats run first and may cause death. World interaction updates before movement reads
            // its CarController, AutoAimMode and NearAnimal.
            PlayerStatsController.UpdateMainPlayerStats(deltaTime);
            WorldInteractionController.ManualUpdate(deltaTime);

            UpdatePlayerActions(deltaTime);

            // Movement runs before InputController.ManualUpdate within each frame.
            PlayerMovementController.ManualUpdate(deltaTime);
            InputController.ManualUpdate(deltaTime);
            CraftController.ManualUpdate(deltaTime);
        }

        void UpdatePlayerActions(float deltaTime)
        {
            // An action is updated once more on the frame it finishes, then cleared.
            if (CurrentPlayerAction != null)
            {
                CurrentPlayerAction.OnUpdate(deltaTime);
                if (CurrentPlayerAction.IsDone)
                {
                    CurrentPlayerAction = null;
                }
            }
        }

        //======Interface from/to other classes

        public void LockRotation(bool enableLock)
        {
            // Sets the same Locked flag as LockMovement, so rotation and movement are locked or
            // unlocked together.
            PlayerMovementController.Locked = enableLock;
        }

        public void LockMovement(bool enableLock)
        {
            PlayerMovementController.Locked = enableLock;
        }

        public void UseItem(ItemHolder itemHolder)
        {
            PlayerEquipmentController.OnQuickSlotClicked(itemHolder);
        }

        public void MakeDamage(float damage)
        {
            PlayerStatsController.MakeDamage(damage);
        }

        public void CreateWorldObject(ItemHolder itemHolder)
        {
            // Drops the item through the UI's drop place at Vector3.zero, so it needs LinkPlayerUi
            // first.
            PlayerUiController.GameScreenView.PlayerPanel.EquipmentPanel.DropPlace.CreateWorldObject(itemHolder, Vector3.zero);
        }

        public void CreateWorldObjectFromRecipe(ItemBase item, Vector3 spawnPosition)
        {
            PlayerUiController.GameScreenView.PlayerPanel.EquipmentPanel.DropPlace.CreateWorldObjectsFromRecipe(item, spawnPosition);
        }

        public void SetWorkbench(WorkbenchController workbenchController)
        {
            CraftController.SetWorkbench(workbenchController);
        }

        public void UnsetWorkbench(WorkbenchController workbenchController)
        {
            CraftController.UnsetWorkbench(workbenchController);
        }

        public void SetAutoAimMode(bool enable)
        {
            // Read by the movement controller each frame to decide whether the view and movement
            // follow the nearest animal.
            WorldInteractionController.AutoAimMode = enable;
        }
    }
}
