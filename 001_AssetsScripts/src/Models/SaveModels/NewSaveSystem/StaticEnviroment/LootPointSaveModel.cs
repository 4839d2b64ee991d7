/*
 * Saved state of a loot point: its looted flag and last opening time.
 */
using System;

namespace Assets.Scripts.Models.SaveModels.NewSaveSystem.StaticEnviroment
{
    public class LootPointSaveModel : BaseSceneSaveModel
    {
        public bool Looted;
        public DateTime LastOpentTime;
    }
}
