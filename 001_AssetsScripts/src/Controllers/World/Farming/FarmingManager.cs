/*
 * Keeps track of the garden beds in the current scene and caches their prefabs and plant prefabs
 * by name. RefreshFarmingData spawns the beds stored in the selected scene's save data and
 * restores their inventories and plants. ItemPlaced registers a bed that the player has just
 * placed. Every bed in the list must have been given Init before its inventories or plant are set.
 * GetItemsToSerialize turns the listed beds back into save models.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.FactoryManager;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Models.SaveModels;
using UnityEngine;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.Models.MultiplayerWorld;

namespace Assets.Scripts.Controllers.World.Farming
{
    public class FarmingManager : MonoBehaviour
    {
        private GameManager _gameManager;
        private Dictionary<string, GameObject> _plantPrefabs; 
        private Dictionary<string, GameObject> _gardenBedPrefabs;  
        private List<GardenBedController> _gardenBeds;

        /// <summary>
        /// Init must run before the other methods, which all use the caches and the list created
        /// here.
        /// </summary>
        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            _plantPrefabs = new Dictionary<string, GameObject>();
            _gardenBedPrefabs = new Dictionary<string, GameObject>();
            _gardenBeds = new List<GardenBedController>();
        }

        /// <summary>
        /// If the selected scene has no save data, no beds are spawned.
        /// </summary>
        public void RefreshFarmingData()
        {
            SaveLoadManager dataManager = _gameManager.DataManager.SaveLoadManager;
            string sceneName = _gameManager.LevelManager.SelectedScene;
            if (dataManager.GameWorldSaveModel.AllScenesSaveModel.ScenesData.ContainsKey(sceneName))
            {
                SceneSaveModel sceneData =
                    dataManager.GameWorldSaveModel.AllScenesSaveModel.ScenesData[sceneName];
                foreach (var bedModel in sceneData.GardenBeds)
                {
                    GardenBedController gardenBed = PlaceGardenBed(bedModel.Position, bedModel.Rotation, bedModel.BaseItemName);
                    // Init has to come before SetInventoryList and AddPlantByName. Init creates
                    // fresh inventories and the plant mesh list, so calling it later would wipe
                    // the restored inventories and fail on the mesh list.
                    gardenBed.Init(_gameManager);
                    var iInventoryThing = gardenBed.GetComponent<IInventoryThing>();
                    // Restored inventories are only applied when the save has a list and the bed
                    // implements IInventoryThing.
                    if (bedModel.InventoryList != null && iInventoryThing != null)
                    {
                        var list = new List<Inventory>();
                        foreach (var inventoryModel in bedModel.InventoryList.InventoryList)
                        {
                            list.Add(inventoryModel.BuildInventoryBase());
                        }
                        iInventoryThing.SetInventoryList(list);
                    }
                    if (!string.IsNullOrEmpty(bedModel.CurrentPlant))
                    {
                        // A bed saved mid-growth gets its timer back from StartTime. A finished
                        // crop is spawned at full size with no timer.
                        gardenBed.AddPlantByName(bedModel.CurrentPlant, bedModel.StartTime, bedModel.GrowUp);
                        // The OR keeps a true value that AddPlantByName may have set while
                        // finishing an overdue plant, and also carries over the saved finished
                        // flag.
                        gardenBed.IsGrowUpFinished |= bedModel.GrowUp;
                    }
                    gardenBed.BaseItemName = bedModel.BaseItemName;
                    _gardenBeds.Add(gardenBed);
                }
            }
        }

        public void ItemPlaced(ItemBase item, GameObject go)
        {
            GardenBedController currentGardenBed = go.GetComponent<GardenBedController>();
            currentGardenBed.Init(_gameManager);
            // The first name of the placed item becomes the bed's BaseItemName. That name is saved
            // and later passed to GetGardenBedByName to spawn the same prefab again.
            currentGardenBed.BaseItemName = item.Names[0];
            _gardenBeds.Add(currentGardenBed);
            IBaseInteractive iInteractive = go.GetComponent<IBaseInteractive>();
            if (iInteractive != null)
            {
                WorldObjectsPool.AddGroundPlacedItem(iInteractive, -1);
            }
        }

        //типа для саохранялок и всего остального
        public GardenBedController PlaceGardenBed(Vector3 position, Vector3 rotation, string gardenBedPrefabName)
        {
            // The prefab lookup returns null when nothing can be loaded, and Instantiate then
            // throws.
            GameObject gardenBed = GetGardenBedByName(gardenBedPrefabName);
            GameObject spawnedGardenBed = Instantiate(gardenBed);
            spawnedGardenBed.transform.position = position;
            // The clone has no parent, so its local Euler angles are also its world rotation.
            spawnedGardenBed.transform.localEulerAngles = rotation;
            // The result is null if the prefab has no GardenBedController.
            return spawnedGardenBed.GetComponent<GardenBedController>();
        }

        /// <summary>
        /// A bed that is not in the list is ignored without any message.
        /// </summary>
        public void RemoveGardenBed(GardenBedController gardenBed)
        {
            if (_gardenBeds.Contains(gardenBed))
            {
                _gardenBeds.Remove(gardenBed);
            }
        }

        /// <summary>
        /// Only prefabs that load successfully are cached, so a missing name is loaded again on
        /// every call and returns null each time.
        /// </summary>
        public GameObject GetPlantByName(string plantName)
        {
            if (_plantPrefabs.ContainsKey(plantName))
            {
                return _plantPrefabs[plantName];
            }
            GameObject plantGo = GameResourcesManager.LoadPrefabFromReference(plantName);
            if (plantGo != null)
            {
                _plantPrefabs[plantName] = plantGo;
                return plantGo;
            }
            return null;
        }

        public GameObject GetGardenBedByName(string gardenBedName)
        {
            if (_gardenBedPrefabs.ContainsKey(gardenBedName))
            {
                return _gardenBedPrefabs[gardenBedName];
            }
            // The item is cast with "as", so a name that maps to a non-farming item gives null
            // here and reading Prefab then throws.
            ItemFarming itemFarming = (ItemBasePool.GetItem(gardenBedName) as ItemFarming);
            GameObject gardenBedGo = GameResourcesManager.LoadPrefabFromReference(itemFarming.Prefab);
            if (gardenBedGo != null)
            {
                _gardenBedPrefabs[gardenBedName] = gardenBedGo;
                return gardenBedGo;
            }
            return null;
        }

        public List<GardenBedSaveModel> GetItemsToSerialize()
        {
            var itemsData = new List<GardenBedSaveModel>();
            var count = _gardenBeds.Count;
            for(int i = 0;i < count;i++)
            {
                var gardenBed = _gardenBeds[i];
                // Unity's overloaded equality makes a destroyed bed compare equal to null, so beds
                // destroyed but still listed are skipped.
                if (gardenBed == null)
                {
                    continue;
                }
                itemsData.Add(gardenBed.GetModel());
            }
            return itemsData;
        }
    }
}
