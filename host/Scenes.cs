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
using Assets.Scripts.Controllers.World.Boats;
using Assets.Scripts.Controllers.World.Loot;
using Assets.Scripts.Controllers.World.ResourceMining.MiningTrees;
using Assets.Scripts.Controllers.World.Spawn;
using Assets.Scripts.Controllers.World.Technics;
using Assets.Scripts.Controllers.World.Underwater;
using Assets.Scripts.Controllers.ZoneSystem;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.MapConstructions;
using Assets.Scripts.Models.Interactive.Electricity;
using Assets.Scripts.Models.Interactive.Electricity.Base;
using Assets.Scripts.Models.Interactive.Electricity.Base.ControlUnit;
using Assets.Scripts.Models.ResourceProducerModels;
using Assets.Scripts.UI.LoadingUi;
using Assets.Scripts.UI.UiHelpScripts;
using Stubs.TimeServer;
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
            Engine.RegisterScene("HarborIsland", Island);
            Engine.RegisterScene("LootIsland", Island);
            Prefabs.Register();
            Store.SetPrices();
        }

        /// <summary>
        /// The GameManager object (with the RewardedVideoPlayer the ShopManager looks up, and the
        /// time server stand-in as its time server) and the UI root with the loader, whose content
        /// holds the tip and the version label.
        /// </summary>
        private static void Core()
        {
            var manager = new GameObject("GameManager");
            manager.AddComponent<GameManager>().TimeServerUrl = TimeServer.Start();
            Add<RewardedVideoPlayer>(manager, "RewardedVideoPlayer");
            var loader = Add<LoaderScreen>(Add<UIRoot>(null, "UIRoot").gameObject, "LoaderScreen");
            loader.LoaderContent = Child(loader.gameObject, "LoaderContent");
            Add<TipTextController>(loader.LoaderContent, "Tip");
            Add<UiGameVersionLabel>(loader.LoaderContent, "Version");
        }

        /// <summary>
        /// The island: the respawn point, a bed beside it, the loot rocket's zone, the ground above
        /// the deep sea floor (the terrain) and the objects the world managers look up; the
        /// stations stand in a row behind the spawn, the car and a workbench to its left.
        /// </summary>
        private static void MainIsland()
        {
            Level()();
            new GameObject("RespawnPosition").transform.position = new Vector3(40f, 1f, 25f);
            Interactive<BedInteractive>("Bed", new Vector3(38f, 0.75f, 25f)).GetComponent<BoxCollider>().size = new Vector3(1f, 1.5f, 2f);
            Corners(Add<TriangulateZoneApi>(null, "LootRocketZone"), new Vector3(-100f, 1f, 100f), new Vector3(0f, 1f, 100f), new Vector3(0f, 1f, 200f));
            var terrain = Add<Terrain>(null, "Terrain");
            terrain.gameObject.AddComponent<TerrainCollider>();
            terrain.Height = -50f;
            var ground = Add<BoxCollider>(null, "IslandGround");
            ground.center = new Vector3(0f, -25f, 200f);
            ground.size = new Vector3(1000f, 50f, 600f);
            terrain.terrainData.treeInstanceCount = 2;
            Add<MiningTreeMarker>(null, "Tree").transform.position = new Vector3(40f, 0f, 28f);
            Add<MiningTreeMarker>(null, "Tree2").transform.position = new Vector3(40f, 0f, 36f);
            Add<Camera>(Add<TOD_Sky>(null, "Sky").gameObject, "SkyCamera");
            Add<RealSunPlaceController>(null, "Sun");
            var stones = Add<ResourceSpawnZonesAgregator>(null, "ResourceSpawnZones");
            Add<ResourceProducerWorldPlacer>(stones.gameObject, "Stone").ProducerType = ResourceProducerType.Stone;
            Add<AnimalsSpawnZonesAggregator>(null, "AnimalsSpawnZones");
            Add<FishController>(Add<FishSpawnController>(null, "Fishes").gameObject, "Fish").transform.position = new Vector3(34f, 0f, 29f);
            var airplanes = Add<PassingAirplaneManager>(null, "PassingAirplanes");
            airplanes.Airplanes = new Transform[6];
            for (int i = 0; i < airplanes.Airplanes.Length; i++)
            {
                airplanes.Airplanes[i] = Child(airplanes.gameObject, "Airplane" + i).transform;
            }
            Add<WorldGateController>(null, "WorldGate");
            Interactive<BoatController>("Boat", new Vector3(48f, 1f, 27f));
            BunkerDoor("MainIslandBunkerDoor", "OihBunkerScene", new Vector3(44f, 1f, 27f)).Password = "1234";
            var water = Add<WaterVolumeController>(null, "Ocean");
            water.QualityObjects = new[] { Child(water.gameObject, "Low"), Child(water.gameObject, "High") };
            var waterBox = water.gameObject.AddComponent<BoxCollider>();
            waterBox.isTrigger = true;
            waterBox.center = new Vector3(0f, -25f, -300f);
            waterBox.size = new Vector3(1000f, 50f, 400f);
            Station<FireplaceInteractive>("Fireplace", 40f).StrengthPoints = 100f;
            Station<FurnaceInteractive>("Furnace", 44f).StrengthPoints = 100f;
            Station<OvenInteractive>("Oven", 48f).StrengthPoints = 100f;
            Station<RepairbenchController>("RepairBench", 52f).StrengthPoints = 100f;
            Station<SimpleMoveableHitable>("Crate", 36f).StrengthPoints = 20f;
            var pond = Add<WaterVolumeController>(null, "Pond").gameObject.AddComponent<BoxCollider>();
            pond.isTrigger = true;
            pond.center = new Vector3(34.5f, -2f, 29f);
            pond.size = new Vector3(5f, 5f, 6f);
            WorldObjects();
            Electricity();
            Interactive<OihCarController>("Car", new Vector3(20f, 1f, 25f));
            Interactive<WorkbenchController>("Workbench", new Vector3(28f, 1f, 25f));
        }

        /// <summary>
        /// The electricity set, in a row away from the player: a control unit, a generator and a
        /// fuel tank, a switch, home, street and RGB lamps and the electric oven. Each can be used
        /// and is saved under its name.
        /// </summary>
        private static void Electricity()
        {
            Part<ElectricalControlUnitInteractive>("Ecu", 0);
            var generator = Part<ElectricGeneratorInteractive>("Generator", 1);
            generator.Power = 100f;
            generator.FuelConsumption = 1800f;
            var tank = Part<FuelTankInteractive>("FuelTank", 2);
            tank.MaxFuelAmount = 100;
            tank.CurrentFuelCellsAmount = 100;
            Part<ElectricSwitchComponent>("Switch", 3).gameObject.AddComponent<ElectricSwitchInteractive>();
            Lamp<ElectricHomeLampInteractive>("HomeLamp", 4);
            Lamp<StreetLampInteractive>("StreetLamp", 5);
            Lamp<ElectricHomeRgbLampInteractive>("RgbLamp", 6).Colors = new List<Color> { Color.red, Color.green, Color.blue };
            var oven = Part<ElectricSwitchComponent>("ElectricOven", 7).gameObject;
            oven.AddComponent<ElectricConsumerComponent>().PowerConsumption = 50f;
            oven.AddComponent<ElectricOvenInteractive>().ElectricSwitchableConsumerComponent = oven.AddComponent<ElectricSwitchableConsumerComponent>();
        }

        private static T Part<T>(string name, int place) where T : Component
        {
            var part = Interactive<T>(name, new Vector3(60f + 3f * place, 1f, 60f));
            part.gameObject.AddComponent<GlobalIDComponent>().WorldId = name;
            return part;
        }

        /// <summary>
        /// A lamp's consumer draws 10; the second material of its body shows the light.
        /// </summary>
        private static T Lamp<T>(string name, int place) where T : Component
        {
            var consumer = Part<ElectricConsumerComponent>(name, place);
            consumer.PowerConsumption = 10f;
            Add<MeshRenderer>(consumer.gameObject, "Body").materials = new[] { new Material(Shader.Find("Standard")), new Material(Shader.Find("Standard")) };
            return consumer.gameObject.AddComponent<T>();
        }

        /// <summary>
        /// A station (or prop) in the row behind the spawn.
        /// </summary>
        private static T Station<T>(string name, float x) where T : Component
        {
            var station = Prefabs.Station<T>(new GameObject(name));
            station.transform.position = new Vector3(x, 1f, 10f);
            return station;
        }

        /// <summary>
        /// Another island: the respawn point, the loot rocket's zone, the ground and the boat in front
        /// of the respawn point.
        /// </summary>
        private static void Island()
        {
            Level()();
            new GameObject("RespawnPosition").transform.position = new Vector3(20f, 1f, 20f);
            Add<TriangulateZoneApi>(null, "LootRocketZone");
            Add<Terrain>(null, "Terrain").gameObject.AddComponent<TerrainCollider>();
            Interactive<BoatController>("Boat", new Vector3(20f, 1f, 22f));
        }

        /// <summary>
        /// The island's world objects, each with a box the player's ray meets: a base building,
        /// a loot point, a code door, the elevator in its shaft of two floors with its buttons,
        /// and the NPC zone on the bare terrain east of the island's ground.
        /// </summary>
        private static void WorldObjects()
        {
            Interactive<BaseBuilding>("house", new Vector3(60f, 1f, 25f));
            var loot = Add<LootPoint>(null, "LootPoint");
            loot.GetComponent<GlobalIDComponent>().WorldId = "loot_point";
            var box = Interactive<LootInventoryBox>("Box", new Vector3(64f, 1f, 25f), loot.gameObject);
            box.RewardItemNames = new List<string> { "wood", "stone", "iron_ore", "note_1" };
            box.RewardItemAmounts = new List<int> { 5, 3, 2, 1 };
            var door = Interactive<DoorWithCode>("CodeDoor", new Vector3(68f, 1f, 25f));
            door.Password = "1234";
            door.GetComponent<GlobalIDComponent>().WorldId = door.name;

            var foundation = Interactive<ConstructionObject>("ElevatorFoundation", new Vector3(80f, 1f, 25f));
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
            Corners(npcs.gameObject.AddComponent<TriangulateZoneApi>(), new Vector3(520f, 1f, 0f), new Vector3(670f, 1f, 0f), new Vector3(670f, 1f, 100f), new Vector3(520f, 1f, 100f));
            npcs.Npc = Add<SimpleNpc>(null, "Npc");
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
        /// The bunker: the respawn point, the floor, the open door back out in front of it and the
        /// alarm button.
        /// </summary>
        private static void Bunker()
        {
            Level()();
            new GameObject("RespawnPosition").transform.position = new Vector3(20f, 1f, 20f);
            var floor = Add<BoxCollider>(null, "Floor");
            floor.center = new Vector3(20f, 0f, 20f);
            floor.size = new Vector3(20f, 0.1f, 20f);
            BunkerDoor("BunkerExitDoor", "MainIsland", new Vector3(20f, 1f, 22f)).IsOpen = true;
            var button = Interactive<BunkerButtonController>("AlarmButton", new Vector3(24f, 1f, 20f));
            button.GetComponent<GlobalIDComponent>().WorldId = "alarm_button";
        }

        /// <summary>
        /// An object the player uses when its box is in front of the camera.
        /// </summary>
        private static T Interactive<T>(string name, Vector3 position, GameObject parent = null) where T : Component
        {
            var interactive = Add<T>(parent, name);
            interactive.gameObject.AddComponent<BoxCollider>();
            interactive.transform.position = position;
            return interactive;
        }

        private static BunkerDoor BunkerDoor(string worldId, string sceneName, Vector3 position)
        {
            var door = Interactive<BunkerDoor>("BunkerDoor", position);
            door.GetComponent<GlobalIDComponent>().WorldId = worldId;
            door.GetComponent<TeleportToScene>().SceneName = sceneName;
            return door;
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
