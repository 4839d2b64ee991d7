using System.Collections.Generic;
using Assets.Scripts.Controllers.World.Technics;
using Assets.Scripts.Models.DropableItems;
using Assets.Scripts.Models.SaveModels.NewSaveSystem;
using UnityEngine;

namespace Assets.Scripts.Models.SaveModels
{
    /// <summary>
    /// Saved state of one scene: placed objects, garden beds, cars, scene objects by WorldId and
    /// where the player stood.
    /// </summary>
    public class SceneSaveModel
    {
        public string SceneName;
        public Vector3 PlayerPosition;
        public List<GardenBedSaveModel> GardenBeds;
        public List<GroundItemSaveModel> GroundItems;
        public List<CarSaveModel> Cars;
        public List<string> ConstructionObjects;
        public Dictionary<string, BaseSceneSaveModel> EnviromentObjects;
    }
}
