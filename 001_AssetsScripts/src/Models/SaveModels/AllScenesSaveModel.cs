using System.Collections.Generic;

namespace Assets.Scripts.Models.SaveModels
{
    /// <summary>
    /// Saved data of each visited scene, by scene name.
    /// </summary>
    public class AllScenesSaveModel
    {
        public Dictionary<string, SceneSaveModel> ScenesData;

        public AllScenesSaveModel()
        {
            ScenesData = new Dictionary<string, SceneSaveModel>();
        }
    }
}
