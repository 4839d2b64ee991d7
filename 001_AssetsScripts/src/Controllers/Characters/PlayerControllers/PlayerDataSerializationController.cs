/*
 * Copies the player's state out into a PlayerSaveModel in GetModel, and back into the live player
 * in RestoreDataFromSaveModel. The player is taken from the level when the object is built, so it
 * must already exist then, and that same player is used for every later call. Restoring writes
 * into the player's existing stats, skills and inventory slots instead of replacing them. It also
 * works out how much real time passed since the save.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Models.SaveModels;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    /// <summary>
    /// Writes the player into a PlayerSaveModel and back: vital stats, skills, learned blueprints,
    /// the bag and quick slots, play time, the loot rocket flag, the game clock and the position.
    /// </summary>
    public class PlayerDataSerializationController
    {
        private readonly GameManager _gameManager;
        private readonly PlayerViewController _player;

        public PlayerDataSerializationController(GameManager gameManager)
        {
            _gameManager = gameManager;
            // The player is cached once, so a player created after this point would not be seen.
            _player = gameManager.LevelManager.Player;
        }

        public PlayerSaveModel GetModel()
        {
            var stats = _player.PlayerStatsController;
            var gameTime = _gameManager.LevelManager.WorldController.GameTimeController;
            var model = new PlayerSaveModel();

            // Only the current value of each stat is stored, keyed by the stat's name.
            model.Stats = new Dictionary<string, float>();
            foreach (var stat in stats.Stats)
            {
                model.Stats[stat.Key] = stat.Value.CurrentValue;
            }
            model.Skills = new Dictionary<string, float>();
            foreach (var skill in stats.Skills.UpgradableStats)
            {
                model.Skills[skill.Key] = skill.Value.CurrentValue;
            }
            // The learned list is copied into a new list, so blueprints learned after saving do
            // not change the model.
            model.LearnedBlueprints = new List<string>(stats.BlueprintsData.LearnedBlueprints);

            var inventory = _player.InventoryController.PlayerInventory;
            model.BagInventory = new InventoryBaseSaveModel(inventory.BagInventory);
            model.QuickSlots = new InventoryBaseSaveModel(inventory.QuickSlots);

            model.StartGameTime = stats.StartGameTime;
            model.SaveTime = DateTime.Now;
            // Wall-clock seconds since the game was started, with the fraction cut off; a start 1
            // h 30 min 20.7 s before the save gives 5420.
            model.TotalSecondsPlayed = (int)(model.SaveTime - stats.StartGameTime).TotalSeconds;
            model.TotalInGameDays = stats.TotalInGameDays;
            model.LastAirDropDay = stats.LastAirDropDay;
            model.NeedSpawnLootRocket = stats.NeedSpawnLootRocket;
            model.CurrentGameDay = gameTime.GetCurrentGameDay();
            model.CurrentCycleTime = gameTime.GetCurrentCycleTime();
            model.PlayerPosition = _player.CachedTransform.position;
            return model;
        }

        /// <summary>
        /// The time since the save is caught up: it becomes TimeDiffSinceLastLogin, and energy
        /// recovers for it. A saved loot rocket call is carried out where the scene has a rocket
        /// manager and kept pending elsewhere.
        /// </summary>
        public void RestoreDataFromSaveModel(PlayerSaveModel model, bool restorePlayerPosition)
        {
            var stats = _player.PlayerStatsController;
            foreach (var stat in model.Stats)
            {
                // Each saved name is looked up among the player's existing stats, and only that
                // stat's current value is replaced.
                stats.Stats[stat.Key].CurrentValue = stat.Value;
            }
            foreach (var skill in model.Skills)
            {
                var upgradable = stats.Skills.UpgradableStats[skill.Key];
                // Skills are set by adding the difference: a current value of 3 and a saved value
                // of 5 adds 2 points, and a saved value below the current one passes a negative
                // amount.
                upgradable.AddPoints(skill.Value - upgradable.CurrentValue);
            }
            foreach (var blueprint in model.LearnedBlueprints)
            {
                // Saved blueprints are added on top of any the player has already learned.
                stats.BlueprintsData.AddLearnedBlueprint(blueprint);
            }

            var inventory = _player.InventoryController.PlayerInventory;
            RestoreInventory(inventory.BagInventory, model.BagInventory);
            RestoreInventory(inventory.QuickSlots, model.QuickSlots);

            stats.StartGameTime = model.StartGameTime;
            stats.TotalSecondsPlayed = model.TotalSecondsPlayed;
            stats.TotalInGameDays = model.TotalInGameDays;
            stats.LastAirDropDay = model.LastAirDropDay;
            // The real time between the save and now, such as 2.5 h for a save at 10:00 loaded at
            // 12:30, is kept on the stats and used to recover energy.
            stats.TimeDiffSinceLastLogin = DateTime.Now - model.SaveTime;
            stats.RefreshPlayerEnergy(stats.TimeDiffSinceLastLogin, false);

            // The rocket flag is always stored on the stats, and it is also passed to a rocket
            // manager when the current scene has one.
            stats.SetSpawnRocketState(model.NeedSpawnLootRocket);
            if (_gameManager.LevelManager.RocketLootManager != null)
            {
                _gameManager.LevelManager.RocketLootManager.RestoreRocketStateFromSaveModel(model.NeedSpawnLootRocket);
            }

            if (restorePlayerPosition)
            {
                _player.CachedTransform.position = model.PlayerPosition;
            }
        }

        private static void RestoreInventory(Inventory inventory, InventoryBaseSaveModel model)
        {
            // A full inventory is built from the model, and its items are then moved slot by slot
            // into the live inventory, so the live slot objects are kept. The loop runs over the
            // live slot count, so the saved inventory needs at least that many slots.
            var savedInventory = model.BuildInventoryBase();
            for (int i = 0; i < inventory.Slots.Count; i++)
            {
                inventory.Slots[i].PlacedItem = savedInventory.Slots[i].PlacedItem;
            }
            // The flag tells the inventory that its slots changed and need to be refreshed.
            inventory.ChangedAndNeedsRefresh = true;
        }
    }
}
