/*
 * Starts every base building in the scene at startup, putting each one into its construction state
 * before it is listed. It also keeps a list of buildings that other code can add to or remove
 * from.
 */
using Assets.Scripts.Controllers.MainManagers.ModelsManager;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Interactive;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.BaseBuildings
{
    /// <summary>
    /// Starts the scene's base buildings, each with the BaseBuildings model named as its object,
    /// and keeps the list of base buildings registered with it.
    /// </summary>
    public class BaseBuildingsManager : MonoBehaviour
    {
        private GameManager _gameManager;
        private List<BaseBuilding> _buildings = new List<BaseBuilding>();
        private bool _initialized;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            foreach (var building in FindObjectsOfType<BaseBuilding>())
            {
                // The model is looked up by the building's GameObject name, so renaming an object
                // in the scene changes which model it is given.
                building.Initialize(gameManager, ModelsData.BaseBuildingModels[building.name]);
                // This state switch must follow Initialize, which hides all three roots.
                building.SwitchToConstructionState();
                AddBuilding(building);
            }
            _initialized = true;
        }

        public void AddBuilding(BaseBuilding buildingToAdd)
        {
            _buildings.Add(buildingToAdd);
        }

        /// <summary>
        /// Removing a building that is not in the list changes nothing and only logs a warning.
        /// </summary>
        public void RemoveBuilding(BaseBuilding buildingToRemove)
        {
            if(_buildings.Contains(buildingToRemove))
            {
                _buildings.Remove(buildingToRemove);
            }
            else
            {
                Debug.LogWarning("There is no such building to remove it from list");
            }
        }

        public JSONObject GetSerializedData()
        {
            return null;
        }

        public void RestoreFromSerializedData(JSONObject jsonConstructionData)
        {

        }
    }
}
