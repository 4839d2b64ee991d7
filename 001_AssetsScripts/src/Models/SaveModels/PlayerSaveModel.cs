using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.SaveModels
{
    /// <summary>
    /// The player's saved data: stats, skills, blueprints, inventories, play time, the game clock,
    /// and the scene and position the player was in.
    /// </summary>
    public class PlayerSaveModel
    {
        public string CurrentScene;
        public Vector3 PlayerPosition;
        public Dictionary<string, float> Stats;
        public Dictionary<string, float> Skills;
        public List<string> LearnedBlueprints;
        public InventoryBaseSaveModel BagInventory;
        public InventoryBaseSaveModel QuickSlots;
        public DateTime StartGameTime;
        public DateTime SaveTime;
        public int TotalSecondsPlayed;
        public int TotalInGameDays;
        public int LastAirDropDay;
        public bool NeedSpawnLootRocket;
        public int CurrentGameDay;
        public float CurrentCycleTime;
    }
}
