/*
 * Saved state of a bunker loot button: last press time and reset hours.
 */
using System;

namespace Assets.Scripts.Models.SaveModels.NewSaveSystem.StaticEnviroment
{
    public class BunkerLootButtonSaveModel : BaseSceneSaveModel
    {
        public DateTime LastPressedTime;
        public int HoursToReset;
    }
}
