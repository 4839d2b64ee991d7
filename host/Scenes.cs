using System;
using System.Collections.Generic;
using Assets.Scripts.Ai.SimpleNPC;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Controllers.Map;
using Assets.Scripts.Controllers.Mechanics;
using Assets.Scripts.Controllers.Mechanics.HouseElevator;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.World.Airplanes;
using Assets.Scripts.Controllers.World.BaseBuildings;
using Assets.Scripts.Controllers.World.Loot;
using Assets.Scripts.Controllers.World.Spawn;
using Assets.Scripts.Controllers.ZoneSystem;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.MapConstructions;
using Assets.Scripts.Models.ResourceProducerModels;
using Assets.Scripts.UI.LoadingUi;
using Assets.Scripts.UI.UiHelpScripts;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The scenes in build order and the prefabs the game instantiates by name. A scene holds
    /// only the objects the code looks up in it.
    /// </summary>
    public static class Scenes
    {
        public static void Register()
        {
            Engine.RegisterScene("CoreScene", Core);
            Engine.RegisterScene(GameManager.MainMenuScene, Level());
            Engine.RegisterScene("GameIntroScene", Intro);
            Engine.RegisterScene("MainIsland", MainIsland);
            Engine.RegisterScene("OihBunkerScene", Bunker);
            Engine.RegisterScene("MapScene", Map);
            Engine.RegisterScene("FarmIsland", Level("RespawnPosition"));
            Engine.RegisterScene("HarborIsland", Level("RespawnPosition"));
            Engine.RegisterScene("LootIsland", Level("RespawnPosition"));
            Prefabs.Register();
        }

        /// <summary>
        /// The GameManager object (with the RewardedVideoPlayer the ShopManager looks up) and the
        /// UI root with the loader, whose content holds the tip and the version label.
        /// </summary>
        private static void Core()
        {
            var manager = new GameObject("GameManager");
            manager.AddComponent<GameManager>();
            Add<RewardedVideoPlayer>(manager, "RewardedVideoPlayer");
            var loader = Add<LoaderScreen>(Add<UIRoot>(null, "UIRoot").gameObject, "LoaderScreen");
            loader.LoaderContent = Child(loader.gameObject, "LoaderContent");
            Add<TipTextController>(loader.LoaderContent, "Tip");
            Add<UiGameVersionLabel>(loader.LoaderContent, "Version");
        }

        /// <summary>
        /// The island: the respawn point, the loot rocket's zone, the terrain and the objects the
        /// world managers look up.
        /// </summary>
        private static void MainIsland()
        {
            Level()();
            new GameObject("RespawnPosition").transform.position = new Vector3(40f, 1f, 25f);
            Corners(Add<TriangulateZoneApi>(null, "LootRocketZone"), new Vector3(-100f, 1f, 100f), new Vector3(0f, 1f, 100f), new Vector3(0f, 1f, 200f));
            Add<Terrain>(null, "Terrain").gameObject.AddComponent<TerrainCollider>();
            Add<Camera>(Add<TOD_Sky>(null, "Sky").gameObject, "SkyCamera");
            Add<RealSunPlaceController>(null, "Sun");
            var stones = Add<ResourceSpawnZonesAgregator>(null, "ResourceSpawnZones");
            Add<ResourceProducerWorldPlacer>(stones.gameObject, "Stone").ProducerType = ResourceProducerType.Stone;
            Add<AnimalsSpawnZonesAggregator>(null, "AnimalsSpawnZones");
            Add<FishSpawnController>(null, "Fishes");
            var airplanes = Add<PassingAirplaneManager>(null, "PassingAirplanes");
            airplanes.Airplanes = new Transform[6];
            for (int i = 0; i < airplanes.Airplanes.Length; i++)
            {
                airplanes.Airplanes[i] = Child(airplanes.gameObject, "Airplane" + i).transform;
            }
            Add<WorldGateController>(null, "WorldGate");
            var water = Add<WaterVolumeController>(null, "Ocean");
            water.QualityObjects = new[] { Child(water.gameObject, "Low"), Child(water.gameObject, "High") };
            var waterBox = water.gameObject.AddComponent<BoxCollider>();
            waterBox.isTrigger = true;
            waterBox.center = new Vector3(0f, -5f, -300f);
            waterBox.size = new Vector3(1000f, 10f, 400f);
            WorldObjects();
        }

        /// <summary>
        /// The island's world objects, each with a box the player's ray meets: a base building,
        /// a loot point, a code door and the bunker door, the elevator in its shaft of two floors
        /// with its buttons, and the NPC zone around the respawn point.
        /// </summary>
        private static void WorldObjects()
        {
            Place(Add<BaseBuilding>(null, "house"), 60f);
            var loot = Add<LootPoint>(null, "LootPoint");
            loot.GetComponent<GlobalIDComponent>().WorldId = "loot_point";
            var box = Place(Add<LootInventoryBox>(loot.gameObject, "Box"), 64f);
            box.RewardItemNames = new List<string> { "wood", "stone" };
            box.RewardItemAmounts = new List<int> { 5, 3 };
            Door(Add<DoorWithCode>(null, "CodeDoor"), 68f, "1234");
            Door(Add<BunkerDoor>(null, "BunkerDoor"), 72f, "0451").GetComponent<TeleportToScene>().SceneName = "OihBunkerScene";

            var foundation = Place(Add<ConstructionObject>(null, "ElevatorFoundation"), 80f);
            foundation.gameObject.AddComponent<GlobalIDComponent>().WorldId = foundation.name;
            var floor = foundation;
            for (int i = 1; i <= 2; i++)
            {
                var placer = Add<ConstructionPartPlacer>(floor.gameObject, "ShaftPlace");
                placer.ConnectableObjects.Add(ConstructionObjectType.ElevatorShaft);
                floor = Add<ConstructionObject>(placer.gameObject, "Shaft" + i);
                floor.transform.localPosition = new Vector3(0f, 3f, 0f);
                floor.gameObject.AddComponent<BoxCollider>();
                floor.gameObject.AddComponent<GlobalIDComponent>().WorldId = floor.name;
            }
            var elevator = Add<HouseElevatorController>(foundation.gameObject, "Elevator");
            elevator.gameObject.AddComponent<ConstructionCustomObject>();
            elevator.gameObject.AddComponent<HouseElevatorActivator>().Elevator = elevator;
            foreach (HouseElevatorButtonType type in Enum.GetValues(typeof(HouseElevatorButtonType)))
            {
                var button = Add<HouseElevatorButtonController>(elevator.gameObject, type + "Button");
                button.transform.localPosition = new Vector3((int)type * 1.5f + 1.5f, 0f, 0f);
                button.gameObject.AddComponent<BoxCollider>();
                button.ButtonType = type;
                button.Elevator = elevator;
            }

            var npcs = Add<HumanNpcSpawnZone>(null, "NpcZone");
            Corners(npcs.gameObject.AddComponent<TriangulateZoneApi>(), new Vector3(0f, 1f, 0f), new Vector3(150f, 1f, 0f), new Vector3(150f, 1f, 100f), new Vector3(0f, 1f, 100f));
            npcs.Npc = Add<SimpleNpc>(null, "Npc");
        }

        private static T Place<T>(T component, float x) where T : Component
        {
            component.transform.position = new Vector3(x, 1f, 25f);
            component.gameObject.AddComponent<BoxCollider>();
            return component;
        }

        private static DoorWithCode Door(DoorWithCode door, float x, string password)
        {
            Place(door, x).Password = password;
            door.GetComponent<GlobalIDComponent>().WorldId = door.name;
            return door;
        }

        /// <summary>
        /// The zone's outline: its corner children, in order.
        /// </summary>
        private static void Corners(TriangulateZoneApi zone, params Vector3[] corners)
        {
            foreach (var corner in corners)
            {
                Child(zone.gameObject, "Corner").transform.position = corner;
            }
        }

        /// <summary>
        /// The bunker: its floor with the respawn point on it, and the alarm button.
        /// </summary>
        private static void Bunker()
        {
            Level()();
            new GameObject("RespawnPosition").transform.position = new Vector3(0f, 1f, 0f);
            var floor = Add<BoxCollider>(null, "Floor");
            floor.center = new Vector3(0f, -0.5f, 0f);
            floor.size = new Vector3(20f, 1f, 20f);
            var button = Add<BunkerButtonController>(null, "AlarmButton");
            button.transform.position = new Vector3(0f, 1f, 5f);
            button.gameObject.AddComponent<BoxCollider>();
            button.GetComponent<GlobalIDComponent>().WorldId = "alarm_button";
        }

        /// <summary>
        /// The map: the clouds manager under its wind pivot, and the player's arrow on the map's
        /// plane.
        /// </summary>
        private static void Map()
        {
            Add<MapCloudsManager>(Child(null, "Wind"), "Clouds");
            var plane = Add<BoxCollider>(null, "MapPlane");
            plane.size = new Vector3(100f, 0f, 100f);
            Add<PlayerArrowController>(plane.gameObject, "PlayerArrow");
        }

        /// <summary>
        /// The cut-scene: the events controller with the events that start at once (the first is
        /// the main one), the camera events, the three jets with their events, the departures
        /// board and the full-screen caption.
        /// </summary>
        private static void Intro()
        {
            var events = new GameObject("ScriptedEventsController").AddComponent<ScriptedEventsController>();
            events.StartEventIds = new[] { "PlayerCameraInsideTerminalEvent", "PlayerPlaneInitializeSceneEvent", "BackgroundJetPlaneTakeoffSceneEvent", "DeparturesBoardIntroEvent" };
            events.SkipWidget = Add<SkipWidget>(null, "SkipWidget");
            CameraEvent<PlayerCameraInsideTerminalEvent>();
            CameraEvent<PlayerCameraOutsideTerminalEvent>();
            CameraEvent<PlayerCameraInsideAircraftEvent>();
            CameraEvent<PlayerCameraInsideAircraftDayEvent>();
            var playerPlane = Jet("PlayerPlane");
            playerPlane.AddComponent<PlayerPlaneInitializeSceneEvent>();
            playerPlane.AddComponent<PreparePlayerPlaneEvent>();
            playerPlane.AddComponent<StartTakeoffPlayerPlaneEvent>();
            Jet("DayPlane").AddComponent<PreparePlayerDayPlaneEvent>();
            Jet("BackgroundPlane").AddComponent<BackgroundJetPlaneTakeoffSceneEvent>();
            var board = Add<DeparturesBoardIntroEvent>(null, "DeparturesBoard");
            board.FakePlateSign = Child(board.gameObject, "FakePlateSign");
            board.FakePlateSign.SetActive(false);
            Add<FullScreenTextController>(null, "FullScreenText");
        }

        /// <summary>
        /// The event's camera is a child whose fade object carries the fade material.
        /// </summary>
        private static void CameraEvent<T>() where T : ScriptedSceneEvent
        {
            var sceneEvent = Add<T>(null, typeof(T).Name);
            sceneEvent.gameObject.AddComponent<Animation>();
            var camera = Add<ScriptedCameraController>(sceneEvent.gameObject, "Camera");
            camera.CameraFadeObject = Add<MeshRenderer>(camera.gameObject, "Fade").gameObject;
        }

        private static GameObject Jet(string name)
        {
            var jet = Add<JetAirplaneController>(null, name).gameObject;
            jet.AddComponent<Animation>();
            return jet;
        }

        /// <summary>
        /// A scene with its main camera and the named marker objects.
        /// </summary>
        private static Action Level(params string[] markers)
        {
            return () =>
            {
                Add<Camera>(null, "Main Camera");
                foreach (var marker in markers)
                {
                    new GameObject(marker);
                }
            };
        }

        public static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent.transform, false);
            }
            return go;
        }

        public static T Add<T>(GameObject parent, string name) where T : Component
        {
            return Child(parent, name).AddComponent<T>();
        }
    }
}
