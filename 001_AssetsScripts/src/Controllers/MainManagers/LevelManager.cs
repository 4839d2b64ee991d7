/*
 * Builds the per-scene set of gameplay managers, tears it down, and saves or restores its state.
 * Initialize creates the in-game event manager once. After a level scene loads,
 * InitLevelAfterLevelSceneLoaded spawns the player at RespawnPosition and adds managers to a new
 * "ScriptsCarrier" child: a full set for the three islands and a smaller one for the bunker.
 * Controllers placed in the scene are found and set up only if present. GetModel,
 * SetNewGameSettings and RestoreFromModel read those managers, so they run after that load, with
 * SelectedScene choosing what is handled.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Models.DropableItems;
using Assets.Scripts.Models.SaveModels;
using Assets.Scripts.Controllers.World.SpacePartitioning;
using Assets.Scripts.Controllers.World.Spawn;
using Assets.Scripts.Controllers.World;
using UnityEngine;
using Assets.Scripts.Controllers.MainManagers.EventManager;
using Assets.Scripts.Controllers.World.Airplanes;
using Assets.Scripts.Controllers.World.BaseBuildings;
using Assets.Scripts.Controllers.World.Farming;
using Assets.Scripts.Controllers.World.ResourceMining.MiningTrees;
using Assets.Scripts.Controllers.World.Technics;
using Assets.Scripts.Controllers.WeaponControllers;
using Assets.Scripts.Models;
using Assets.Scripts.Models.MultiplayerWorld;

namespace Assets.Scripts.Controllers.MainManagers
{
    public class LevelManager : MonoBehaviour
    {
        /// <summary>
        /// Assigned in InitLevelAfterLevelSceneLoaded from the spawned player prefab.
        /// </summary>
        public PlayerViewController Player;
        /// <summary>
        /// Managers added to the carrier object are built per scene. Those found with
        /// FindObjectOfType stay null when the scene has no such object, and the bunker scene
        /// builds only a subset.
        /// </summary>
        public ConstructionManager ConstructionManager { get; private set; }
        public BaseBuildingsManager BaseBuildingsManager { get; private set; }
        public GroundPlacedItemsManager GroundPlacedItemsManager { get; private set; }
        public TransportManager TransportManager { get; private set; }
        public AnimalsSpawnZonesAggregator AnimalsSpawnZonesAggregator { get; private set; }
        public ResourceSpawnZonesAgregator ResourceSpawnZonesAgregator { get; private set; }
        public WorldObjectsCreator WorldObjectsCreator { get; private set; }

        public TerrainTreeResourceSpawnManager TerrainTreeResourceSpawnManager { get; private set; }   
        public PassingAirplaneManager AirplaneManager { get; private set; }
        public FarmingManager FarmingManager { get; private set; }
        public ElectricityManager ElectricityManager { get; private set; }
        public WorldController WorldController { get; private set; }
        public FishSpawnController FishSpawnController { get; private set; }
        public ArrowPoolController ArrowsPool { get; private set; }
        public RocketPoolController RocketPool { get; private set; }
        public GameSpaceManager GameSpaceManager { get; private set; }
        public SpawnPoolController SpawnPoolController { get; private set; }
        public InGameEventManager InGameEventManager { get; private set; }
        public ActivatedObjectsManager ActivatedObjectsManager { get; private set; }
        public WayPointController WayPointController { get; private set; } 
        public WorldGateController WorldGateController { get; private set; }
        public EnviromentManager EnviromentManager { get; private set; }
        public RocketLootManager RocketLootManager { get; private set; }

        /// <summary>
        /// Compared against the island and bunker names in GetModel and used as the key into saved
        /// scene data in RestoreFromModel; it is set by callers, not by this class.
        /// </summary>
        public string SelectedScene { get; set; }

        private GameManager _gameManager;
        /// <summary>
        /// Parent of every per-scene manager component and manager child object, so destroying it
        /// in ClearAllSubmanagers removes them together.
        /// </summary>
        private GameObject _scriptsCarrierGo;


        public bool EnableDebug;

        

        /// <summary>
        /// Only records the game manager and creates the event manager; level managers are built
        /// later, per scene.
        /// </summary>
        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            CreateIngameEventManager();
        }

        /// <summary>
        /// The event manager lives on its own child of this object, outside the carrier, so
        /// ClearAllSubmanagers leaves it in place; it is initialized only after an island loads.
        /// </summary>
        private void CreateIngameEventManager()
        {
            var eventManagerGo = new GameObject("IngameEventManager");
            eventManagerGo.transform.parent = transform;
            eventManagerGo.transform.position = Vector3.zero;
            InGameEventManager = eventManagerGo.AddComponent<InGameEventManager>();
        }

        /// <summary>
        /// GameSpaceManager is advanced from here with the frame delta. It is created only for
        /// island scenes, and the null check also passes after its carrier is destroyed, because
        /// destroyed Unity objects compare equal to null.
        /// </summary>
        private void Update()
        {
            if (GameSpaceManager != null)
            {
                GameSpaceManager.ManualUpdate(Time.deltaTime);
            }
        }

        /// <summary>
        /// The carrier is created first because every AddComponent and every parenting step here
        /// targets it; the Init calls run in the order listed.
        /// </summary>
        void LoadCurrentIslandObjects()
        {
            CreateCarrierGo();

            WorldController = _scriptsCarrierGo.AddComponent<WorldController>();
            WorldController.Init(_gameManager, false);

            FarmingManager = _scriptsCarrierGo.AddComponent<FarmingManager>();
            FarmingManager.Init(_gameManager);

            ElectricityManager = _scriptsCarrierGo.AddComponent<ElectricityManager>();
            ElectricityManager.Init(_gameManager);

            ConstructionManager = _scriptsCarrierGo.AddComponent<ConstructionManager>();
            ConstructionManager.Init(_gameManager);

            BaseBuildingsManager = _scriptsCarrierGo.AddComponent<BaseBuildingsManager>();
            BaseBuildingsManager.Initialize(_gameManager);

            WorldObjectsCreator = _scriptsCarrierGo.AddComponent<WorldObjectsCreator>();
            WorldObjectsCreator.Init(_gameManager);

            ArrowsPool = _scriptsCarrierGo.AddComponent<ArrowPoolController>();
            ArrowsPool.Initialize(_gameManager);

            RocketPool = _scriptsCarrierGo.AddComponent<RocketPoolController>();
            RocketPool.Initialize(_gameManager);

            SpawnPoolController = _scriptsCarrierGo.AddComponent<SpawnPoolController>();
            SpawnPoolController.Initialize(_gameManager);

            TerrainTreeResourceSpawnManager = _scriptsCarrierGo.AddComponent<TerrainTreeResourceSpawnManager>();
            TerrainTreeResourceSpawnManager.Init(_gameManager);

            ActivatedObjectsManager = _scriptsCarrierGo.AddComponent<ActivatedObjectsManager>();
            ActivatedObjectsManager.Init(_gameManager);

            WayPointController = _scriptsCarrierGo.AddComponent<WayPointController>();
            WayPointController.Init(_gameManager);

            InitializeGroundItemsController();
            InitializeTransportManager();

            // These controllers are placed in the scene rather than added here, so each one is
            // initialized only when the scene contains it.
            WorldGateController = FindObjectOfType<WorldGateController>();
            if (WorldGateController != null)
            {
                WorldGateController.Init(_gameManager);
            }

            ResourceSpawnZonesAgregator = FindObjectOfType<ResourceSpawnZonesAgregator>();
            if (ResourceSpawnZonesAgregator != null)
            {
               ResourceSpawnZonesAgregator.Init(_gameManager);
            }

            AnimalsSpawnZonesAggregator = FindObjectOfType<AnimalsSpawnZonesAggregator>();
            if (AnimalsSpawnZonesAggregator != null)
            {
                AnimalsSpawnZonesAggregator.Init(_gameManager);
            }

            AirplaneManager = FindObjectOfType<PassingAirplaneManager>();
            if (AirplaneManager != null)
            {
                AirplaneManager.Init(_gameManager);
            }
            // Grass density on the active terrain follows the current quality preset.
            if (Terrain.activeTerrain != null)
            {
                Terrain.activeTerrain.detailObjectDensity = _gameManager.DataManager.SettingsManager.CurrentPreset.GrassAmount;
            }

            FishSpawnController = FindObjectOfType<FishSpawnController>();
            if(FishSpawnController != null)
            {
              FishSpawnController.Initialize(_gameManager);
            }

            EnviromentManager = _scriptsCarrierGo.AddComponent<EnviromentManager>();
            EnviromentManager.Init(_gameManager);

            RocketLootManager = _scriptsCarrierGo.AddComponent<RocketLootManager>();
            RocketLootManager.Init(_gameManager);

            // Created last, once the other island managers exist; from then on Update advances it
            // every frame.
            InitializeGameSpaceManager();
        }

        /// <summary>
        /// Destroys any previous carrier, then builds the bunker manager set. Unlike the islands,
        /// it passes true to WorldController.Init and creates no electricity, construction,
        /// tree-resource, transport, gate, animal, airplane, fish, rocket-loot or game-space
        /// managers.
        /// </summary>
        public void LoadBunkerObjects()
        {
            ClearAllSubmanagers();
            CreateCarrierGo();

            WorldController = _scriptsCarrierGo.AddComponent<WorldController>();
            WorldController.Init(_gameManager, true);

            FarmingManager = _scriptsCarrierGo.AddComponent<FarmingManager>();
            FarmingManager.Init(_gameManager);

            BaseBuildingsManager = _scriptsCarrierGo.AddComponent<BaseBuildingsManager>();
            BaseBuildingsManager.Initialize(_gameManager);

            WorldObjectsCreator = _scriptsCarrierGo.AddComponent<WorldObjectsCreator>();
            WorldObjectsCreator.Init(_gameManager);

            ArrowsPool = _scriptsCarrierGo.AddComponent<ArrowPoolController>();
            ArrowsPool.Initialize(_gameManager);

            SpawnPoolController = _scriptsCarrierGo.AddComponent<SpawnPoolController>();
            SpawnPoolController.Initialize(_gameManager);

            ActivatedObjectsManager = _scriptsCarrierGo.AddComponent<ActivatedObjectsManager>();
            ActivatedObjectsManager.Init(_gameManager);

            WayPointController = _scriptsCarrierGo.AddComponent<WayPointController>();
            WayPointController.Init(_gameManager);

            InitializeGroundItemsController();

            ResourceSpawnZonesAgregator = FindObjectOfType<ResourceSpawnZonesAgregator>();
            if (ResourceSpawnZonesAgregator != null)
            {
                ResourceSpawnZonesAgregator.Init(_gameManager);
            }

            EnviromentManager = _scriptsCarrierGo.AddComponent<EnviromentManager>();
            EnviromentManager.Init(_gameManager);

            ArrowsPool = _scriptsCarrierGo.AddComponent<ArrowPoolController>();
            ArrowsPool.Initialize(_gameManager);

            RocketPool = _scriptsCarrierGo.AddComponent<RocketPoolController>();
            RocketPool.Initialize(_gameManager);

        }

        /// <summary>
        /// The manager gets its own child object, parented under the carrier so it is destroyed
        /// with it; Initialize runs after parenting.
        /// </summary>
        void InitializeGameSpaceManager()
        {
            var managerGo = new GameObject();
            managerGo.name = "GameSpaceManager";
            managerGo.transform.position = Vector3.zero;
            managerGo.transform.rotation = Quaternion.identity;
            GameSpaceManager = managerGo.AddComponent<GameSpaceManager>();
            managerGo.transform.parent = _scriptsCarrierGo.transform;
            GameSpaceManager.Initialize(_gameManager);
        }

        /// <summary>
        /// Same pattern as the game-space manager, except that Init runs before the object is
        /// parented to the carrier.
        /// </summary>
        void InitializeTransportManager()
        {
            var managerGo = new GameObject();
            managerGo.name = "TransportManager";
            managerGo.transform.position = Vector3.zero;
            managerGo.transform.rotation = Quaternion.identity;
            TransportManager = managerGo.AddComponent<TransportManager>();
            TransportManager.Init(_gameManager);
            managerGo.transform.parent = _scriptsCarrierGo.transform;
        }

        void InitializeGroundItemsController()
        {
            var managerGo = new GameObject();
            managerGo.name = "GroundPlacedItemsManager";
            managerGo.transform.position = Vector3.zero;
            managerGo.transform.rotation = Quaternion.identity;
            GroundPlacedItemsManager = managerGo.AddComponent<GroundPlacedItemsManager>();
            managerGo.transform.parent = _scriptsCarrierGo.transform;
            GroundPlacedItemsManager.Initialize(_gameManager);
        }

        #region INIT

        #endregion

        #region CREATE_SUBMANAGERS
        /// <summary>
        /// Local zero position and identity rotation keep the carrier at this object's origin; each
        /// call makes a new carrier and replaces the reference to the previous one.
        /// </summary>
        void CreateCarrierGo()
        {
            _scriptsCarrierGo = new GameObject();
            _scriptsCarrierGo.name = "ScriptsCarrier";
            _scriptsCarrierGo.transform.parent = this.gameObject.transform;
            _scriptsCarrierGo.transform.localPosition = Vector3.zero;
            _scriptsCarrierGo.transform.localRotation = Quaternion.identity;
        }


        #endregion

        #region SETTING_AND_RECOVER_SCENE

        #endregion

        #region SET_SCENE_LEVEL
        /// <summary>
        /// Chooses the setup by exact scene name. The three island names get the full manager set,
        /// "OihBunkerScene" gets the reduced one, and any other name does nothing. In both branches
        /// the player is spawned and initialized, and ratings are deserialized, before the managers
        /// are built.
        /// </summary>
        public void InitLevelAfterLevelSceneLoaded(string levelName)
        {
            
            if (levelName ==  "MainIsland" || levelName == "HarborIsland" || levelName == "LootIsland")
            {
                _gameManager.DataManager.Analytics.LogScreen("GameStart");
                // The scene must contain an object named RespawnPosition, because its transform is
                // read directly.
                var respawnPointGo = GameObject.Find("RespawnPosition");
                var playerGo = GameResourcesManager.InstantiateFromReference("Player");
                playerGo.transform.position = respawnPointGo.transform.position;
                playerGo.transform.localRotation = Quaternion.identity;

                Player = playerGo.GetComponent<PlayerViewController>();
                Player.Init(_gameManager);

                _gameManager.DataManager.SocialManager.RatingsController.DeserializeRatingsToModel();
                LoadCurrentIslandObjects();
                var waterControllers = FindObjectsOfType<WaterVolumeController>();
                foreach (var controller in waterControllers)
                {
                    controller.SetWaterQuality(_gameManager.DataManager.SettingsManager.CurrentPreset.WaterQuality);
                }

                
                // The event manager is initialized only after the island managers exist; the
                // bunker branch never calls it.
                InGameEventManager.Init(_gameManager);
                
                
            }
            else if(levelName == "OihBunkerScene")
            {
                _gameManager.DataManager.Analytics.LogScreen("BunkerScene");
                var respawnPointGo = GameObject.Find("RespawnPosition");
                var playerGo = GameResourcesManager.InstantiateFromReference("Player");
                playerGo.transform.position = respawnPointGo.transform.position;
                playerGo.transform.localRotation = Quaternion.identity;

                Player = playerGo.GetComponent<PlayerViewController>();
                Player.Init(_gameManager);
                _gameManager.DataManager.SocialManager.RatingsController.DeserializeRatingsToModel();
                LoadBunkerObjects();
            }
        }
        #endregion

        #region CLEAN_SUBMANAGERS
        /// <summary>
        /// Destroying the carrier also destroys its child manager objects. Destroy takes effect at
        /// the end of the frame, so the old components exist until then, while the references below
        /// are cleared at once.
        /// </summary>
        public void ClearAllSubmanagers()
        {
            Destroy(_scriptsCarrierGo);

            FarmingManager = null;
            ElectricityManager = null;
            ConstructionManager = null;
            WorldObjectsCreator = null;
            TerrainTreeResourceSpawnManager = null;
            GroundPlacedItemsManager = null;
            TransportManager = null;
            WorldController = null;
            FishSpawnController = null;
        }

        #endregion

        #region SAVE_AND_LOAD_LEVEL
        /// <summary>
        /// The saved fields depend on SelectedScene. Islands save cars, garden beds, ground items,
        /// constructions, player position and environment objects. The bunker saves all but cars
        /// and constructions, whose managers it never builds. Any other name yields a model holding
        /// only SceneName.
        /// </summary>
        public SceneSaveModel GetModel()
        {
            var model = new SceneSaveModel();
            model.SceneName = SelectedScene;
            
            if (SelectedScene == "MainIsland" || SelectedScene == "HarborIsland" || SelectedScene == "LootIsland")
            {
                model.Cars = TransportManager.GetItemsToSerialize();
                model.GardenBeds = FarmingManager.GetItemsToSerialize();
                model.GroundItems = GroundPlacedItemsManager.GetItemsToSerialize();
                model.ConstructionObjects = ConstructionManager.GetSerializedConstructionObjects();
                model.PlayerPosition = Player.CachedTransform.position;
                model.EnviromentObjects = EnviromentManager.GetModels();
            }
            else if (SelectedScene == "OihBunkerScene")
            {
                model.GardenBeds = FarmingManager.GetItemsToSerialize();
                model.GroundItems = GroundPlacedItemsManager.GetItemsToSerialize();
                model.PlayerPosition = Player.CachedTransform.position;
                model.EnviromentObjects = EnviromentManager.GetModels();
            }
            return model;
        }

        /// <summary>
        /// Sets the starting cycle time and day from common parameters before UpdateDayData, then
        /// launches airplane 0 if the scene has an airplane manager. Cars are refreshed with true,
        /// where RestoreFromModel passes false, and TransportManager is only built in island
        /// scenes.
        /// </summary>
        public void SetNewGameSettings()
        {
            WorldController.GameTimeController.SetCurrentCycleTime(_gameManager.DataManager.CommonParameters.StartGameCycleTime);
            WorldController.GameTimeController.SetCurrentGameDay(_gameManager.DataManager.CommonParameters.StartGameDay);
            WorldController.GameTimeController.UpdateDayData();
            if (AirplaneManager != null)
            {
                AirplaneManager.ActivateAirplane(0);
            }
            
            TransportManager.RefreshCarsData(true);
            Player.SetNewGameSettings();
        }

        /// <summary>
        /// Time is restored first: the saved day and cycle time, then the real seconds since the
        /// last login are added, so the world clock moves on by the time spent away. The
        /// scene-specific steps run only when the save holds data for SelectedScene.
        /// </summary>
        public void RestoreFromModel(SaveModel saveModel)
        {
            WorldController.GameTimeController.SetCurrentGameDay(saveModel.PlayerSaveModel.CurrentGameDay);
            WorldController.GameTimeController.SetCurrentCycleTime(saveModel.PlayerSaveModel.CurrentCycleTime);
            WorldController.GameTimeController.AddRealTimeSeconds((int) Player.PlayerStatsController.TimeDiffSinceLastLogin.TotalSeconds);

            if (saveModel.AllScenesSaveModel.ScenesData.ContainsKey(SelectedScene))
            {
                var sceneModel = saveModel.AllScenesSaveModel.ScenesData[SelectedScene];
                if (ConstructionManager != null && sceneModel.ConstructionObjects != null)
                {
                    ConstructionManager.RebuildMapConstructions(sceneModel.ConstructionObjects);
                }

                if (GroundPlacedItemsManager != null && sceneModel.GroundItems != null)
                {
                    GroundPlacedItemsManager.PlaceSavedItems(sceneModel.GroundItems, _gameManager);
                }

                if (ElectricityManager != null)
                {
                    ElectricityManager.RestoreFromModel();
                }

                EnviromentManager.SetModels(sceneModel.EnviromentObjects);

                // A zero vector counts as no saved position, so the player stays at the respawn
                // point.
                if (sceneModel.PlayerPosition != Vector3.zero)
                {
                    Player.CachedTransform.position = sceneModel.PlayerPosition;
                }
            }

            if (AirplaneManager != null)
            {
                // Example: with a 1200-second cycle and 7200 seconds played, day is 6. It is even,
                // so if LastAirDropDay is below 6 it becomes 6 and airplane index 3 launches. Odd
                // days launch nothing, and from day 10 on the index is 5.
                int day = Mathf.FloorToInt(saveModel.PlayerSaveModel.TotalSecondsPlayed/WorldController.GameTimeController.GetFullCycleTime());

                if (saveModel.PlayerSaveModel.LastAirDropDay < day && day%2 == 0)
                {
                    // The new air-drop day is written to the live player stats, while the
                    // comparison above reads the loaded save.
                    Player.PlayerStatsController.LastAirDropDay = day;
                    int listIndex = day/2;
                    if (listIndex > 5)
                    {
                        listIndex = 5;
                    }

                    AirplaneManager.ActivateAirplane(listIndex);
                }
            }

			// Farming and car data are refreshed last, after the game time and the elapsed real
			// seconds have been applied.
			if(FarmingManager != null)
			{
				FarmingManager.RefreshFarmingData();
			}

            if (TransportManager != null)
            {
                TransportManager.RefreshCarsData(false);
            }
        }
        #endregion



        

        
    }
}
