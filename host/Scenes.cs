using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.World.Airplanes;
using Assets.Scripts.Controllers.World.Spawn;
using Assets.Scripts.Controllers.ZoneSystem;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Interactive.Electricity;
using Assets.Scripts.Models.Interactive.Electricity.Base;
using Assets.Scripts.Models.Interactive.Electricity.Base.ControlUnit;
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
            Engine.RegisterScene("OihBunkerScene", Level("RespawnPosition"));
            Engine.RegisterScene("MapScene", Level());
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
            Add<TriangulateZoneApi>(null, "LootRocketZone");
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
            Electricity();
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
            var part = Add<T>(null, name);
            part.transform.position = new Vector3(60f + 3f * place, 1f, 60f);
            part.gameObject.AddComponent<BoxCollider>();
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
