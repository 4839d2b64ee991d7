using System.Collections.Generic;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.BaseBuildingModels
{
    /// <summary>
    /// A base building from the BaseBuildings data: the resources it takes to build, by item
    /// name, from "resources_to_build".
    /// </summary>
    public class BaseBuildingModel
    {
        public string BuildingId;
        public Dictionary<string, int> ResourcesToBuild;

        public BaseBuildingModel(JSONObject json, string buildingId)
        {
            BuildingId = buildingId;
            ResourcesToBuild = new Dictionary<string, int>();
            foreach (var resource in MyJsonHelper.ConvertToDictStringObject(json["resources_to_build"]))
            {
                ResourcesToBuild[resource.Key] = (int)resource.Value.n;
            }
        }
    }
}
