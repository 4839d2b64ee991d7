/*
 * Exercises world systems from start to end state: farming, building, loot cooldowns, code doors,
 * the bunker and its loot rocket, the elevator, the map, NPC spawning and cluster streaming. Use
 * reproduces a press of E in front of a target by moving the player so the camera faces it from
 * 1.5 m. PlantPotato sets up a planted garden bed that two tests share. State the game saves is
 * checked by SaveExitAndContinue, after which scene objects must be found again, because the old
 * references belong to the unloaded scene. Time-based rules are driven by moving stored timestamps
 * into the past and then running the engine.
 */
using System;
using System.Linq;
using Assets.Scripts.Ai.SimpleNPC;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Map;
using Assets.Scripts.Controllers.Mechanics;
using Assets.Scripts.Controllers.Mechanics.HouseElevator;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.World.BaseBuildings;
using Assets.Scripts.Controllers.World.Farming;
using Assets.Scripts.Controllers.World.Loot;
using Assets.Scripts.Models;
using Assets.Scripts.Models.FactoryManager;
using Assets.Scripts.UI.GameUi;
using Assets.Scripts.UI.GameUi.GameDialogs;
using Assets.Scripts.UI.GameUi.InteractiveItemDialogs.PasscodeDoor;
using Assets.Scripts.UI.MainMenuUi;
using Assets.Scripts.UI.MainMenuUi.MainMenuDialogs;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    [Collection("Engine")]
    public class WorldTests
    {
        /// <summary>
        /// The use key, the player first stepped up to the target (if any) 1.5 m ahead of the camera.
        /// </summary>
        private static void Use(GameManager game, Component target)
        {
            // E is held through the first frame, and the player is moved while it is still down.
            // Release comes on the second frame.
            Input.SetKey(KeyCode.E, true);
            Engine.Tick(TestGame.Frame);
            var camera = game.LevelManager.Player.PlayerCameraFxController.PlayerCamera.transform;
            if (target != null)
            {
                // Shifting the player by this offset moves the camera by the same amount, which
                // leaves it at target minus 1.5 × forward, that is 1.5 m in front of the target
                // and looking at it. With a null target, E is pressed and released where the
                // player stands.
                game.LevelManager.Player.CachedTransform.position += target.transform.position - camera.position - camera.forward * 1.5f;
            }
            Input.SetKey(KeyCode.E, false);
            Engine.Tick(TestGame.Frame);
        }

        /// <summary>
        /// Buys a bed and two seeds, places the bed from the third quick slot, opens it, puts the
        /// seeds in and starts it.
        /// </summary>
        private static GardenBedController PlantPotato(GameManager game, UiGameScreenView screen)
        {
            TestGame.Buy(game, "garden_bed", "potato_seeds", "potato_seeds");
            TestGame.ToQuickSlots(game, "garden_bed");
            TestGame.Click(screen.QuickSlotsPanel.SlotsGrid.transform.GetChild(2).gameObject);
            // With the bed selected in the quick slot, the first Use places it. The second Use
            // opens the placed bed.
            Use(game, null);
            var bed = Object.FindObjectOfType<GardenBedController>();
            Use(game, bed);
            TestGame.Move(screen.PlayerPanel.BagInventorySlotsPanel, "potato_seeds");
            TestGame.Click(screen.PlayerPanel.GardenBedPanel.StartButton);
            return bed;
        }

        [Fact]
        public void GardenBedIsPlacedPlantedSkippedForCoinsAndRestored()
        {
            var game = TestGame.StartNewGame();
            var screen = (UiGameScreenView)game.DisplayManager.CurrentScreen;
            var bed = PlantPotato(game, screen);
            Assert.Equal("item-potato", screen.PlayerPanel.GardenBedPanel.StatusLabel.text);

            game.GameMoney.WriteMoney(100, 100);
            // 100 coins are not enough to skip, so the destination stays empty.
            TestGame.Click(screen.PlayerPanel.GardenBedPanel.SkipButton);
            Assert.Null(bed.DestinationInventory.Slots[0].PlacedItem);
            game.GameMoney.WriteMoney(500, 500);
            TestGame.Click(screen.PlayerPanel.GardenBedPanel.SkipButton);
            // From 500 coins the skip leaves 300, so it cost 200 right after planting.
            Assert.Equal(300, game.GameMoney.GetMoneyAmount());

            TestGame.SaveExitAndContinue(game);
            // The scene was reloaded, so the bed is found again to read its restored state.
            bed = Object.FindObjectOfType<GardenBedController>();
            Assert.True(bed.IsGrowUpFinished);
            Assert.Equal(3, bed.DestinationInventory.GetAmountResourceByName("potato"));
            Assert.Equal(1, bed.DestinationInventory.GetAmountResourceByName("potato_seeds"));
            // After the reload, the finished harvest of 3 potatoes and 1 seed is still in the
            // destination, and the spare seed is still in the source.
            Assert.Equal(1, bed.SourceInventory.GetAmountResourceByName("potato_seeds"));
            Assert.Empty(game.DataManager.GameErrors);

            Use(game, bed);
            TestGame.Click(((UiGameScreenView)game.DisplayManager.CurrentScreen).PlayerPanel.GardenBedPanel.StartButton);
            Engine.Tick(TestGame.Frame);
            // Starting again uses the remaining seed, and one new plant appears in the first plant
            // place.
            Assert.Equal(1, bed.PlantPlaces[0].transform.childCount);
        }

        [Fact]
        public void PlantGrowsWithTheClockThroughItsStagesAndTheHarvestClearsTheBed()
        {
            var game = TestGame.StartNewGame();
            var screen = (UiGameScreenView)game.DisplayManager.CurrentScreen;
            var bed = PlantPotato(game, screen);
            var plant = bed.PlantPlaces[0].transform.GetChild(0);
            // A fresh plant starts at a scale of 0.1.
            Assert.Equal(0.1, plant.localScale.x, 0.01);

            // Moving PlantTime back simulates elapsed growth time. The engine is then run for 2.1
            // s before the results are read.
            bed.PlantTime = DateTime.Now.AddMinutes(-90);
            Engine.Run(2.1f);
            // At 90 minutes the plant has grown to 0.775, the skip costs 50, and nothing has been
            // harvested yet.
            Assert.Equal(0.775, plant.localScale.x, 0.01);
            Assert.Equal(50, bed.GetWorkStatus().SkipPrice);
            Assert.Null(bed.DestinationInventory.Slots[0].PlacedItem);

            bed.PlantTime = DateTime.Now.AddHours(-3);
            Engine.Run(2.1f);
            // At 3 hours growth is complete, with 3 potatoes and 1 seed in the destination.
            Assert.Equal(3, bed.DestinationInventory.GetAmountResourceByName("potato"));
            Assert.Equal(1, bed.DestinationInventory.GetAmountResourceByName("potato_seeds"));

            TestGame.Move(screen.PlayerPanel.GardenBedPanel.DestinationSlots, "potato");
            // One frame after the potatoes are taken, the bed has cleared its plant. The plant's
            // object has been destroyed, which Unity's == null detects.
            Engine.Tick(TestGame.Frame);
            Assert.Equal(3, game.LevelManager.Player.InventoryController.PlayerInventory.GetAmountResourceByName("potato"));
            Assert.Null(bed.CurrentPlant);
            Assert.True(plant == null);
        }

        [Fact]
        public void HammerHitsDeliverTheResourcesUntilTheHouseIsBuilt()
        {
            var game = TestGame.StartNewGame();
            var house = Object.FindObjectOfType<BaseBuilding>();
            var inventory = game.LevelManager.Player.InventoryController.PlayerInventory;
            var screen = (UiGameScreenView)game.DisplayManager.CurrentScreen;
            var label = screen.ScreenCenter.CentralInfoLabel;
            TestGame.Loot(game);
            TestGame.Buy(game, "hammer");
            TestGame.ToQuickSlots(game, "hammer");
            TestGame.StandBefore(game, house);
            // One hit is made with the quick slot 0 item before switching to the hammer in quick
            // slot 2.
            TestGame.Click(screen.QuickSlotsPanel.SlotsGrid.transform.GetChild(0).gameObject);
            TestGame.Attack(screen, 1);
            TestGame.Click(screen.QuickSlotsPanel.SlotsGrid.transform.GetChild(2).gameObject);
            TestGame.Attack(screen, 6);
            // Six hammer hits use up all the looted wood and stone, and the house stops at 80%.
            Assert.Equal("ui-building_progress: 80%", label.text);
            Assert.Equal(0, inventory.GetAmountResourceByName("wood") + inventory.GetAmountResourceByName("stone"));

            TestGame.Buy(game, "starter_pack");
            TestGame.Attack(screen, 3);
            Assert.Equal("ui-building_progress: 100%", label.text);
            // With starter-pack materials, three more hits reach 100%, leave 8 wood in the bag,
            // and show the finished building.
            Assert.Equal(8, inventory.GetAmountResourceByName("wood"));
            Assert.True(house.BuildingRoot.activeSelf);
        }

        [Fact]
        public void LootPointGivesItsRewardOnceAndRefillsAfterItsCooldown()
        {
            var game = TestGame.StartNewGame();
            Use(game, Object.FindObjectOfType<LootInventoryBox>());
            // The box is used twice, but the bag holds only one reward of 5 wood and 3 stone.
            Use(game, Object.FindObjectOfType<LootInventoryBox>());
            var inventory = game.LevelManager.Player.InventoryController.PlayerInventory;
            Assert.Equal(5, inventory.GetAmountResourceByName("wood"));
            Assert.Equal(3, inventory.GetAmountResourceByName("stone"));

            TestGame.SaveExitAndContinue(game);
            // The emptied box is still empty after the reload, with 4 free slots.
            Assert.Equal(4, Object.FindObjectOfType<LootInventoryBox>().Inventory.GetFreeSlotsAmount());
            // Moving the last open time 121 minutes back puts it past the cooldown. After another
            // reload the box has refilled, and a second reward takes wood to 10.
            Object.FindObjectOfType<LootPoint>()._lastOpenTime = DateTime.Now.AddMinutes(-121);
            TestGame.SaveExitAndContinue(game);
            Use(game, Object.FindObjectOfType<LootInventoryBox>());
            Assert.Equal(10, game.LevelManager.Player.InventoryController.PlayerInventory.GetAmountResourceByName("wood"));
        }

        [Fact]
        public void WrongCodeKeepsTheDoorShutAndTheRightOneOpensItForGood()
        {
            var game = TestGame.StartNewGame();
            var door = GameObject.Find("CodeDoor").GetComponent<DoorWithCode>();
            Use(game, door);
            var dialog = TestGame.EnterCode("12356");
            // Entry stops at four digits, so the fifth digit is dropped. A wrong code turns the
            // sprite red and leaves the door shut.
            Assert.Equal("1235", dialog.PasscodeUiLabel.text);
            Assert.Equal(Color.red, dialog.PasscodeUiSprite.color);
            Assert.False(door.IsOpen);
            TestGame.Click(GameObject.Find("DeleteKey"));
            // The delete key removes the last digit.
            Assert.Equal("123", dialog.PasscodeUiLabel.text);

            TestGame.Click(dialog.CloseButton);
            Engine.Run(1f);
            Use(game, door);
            Assert.Equal(Color.green, TestGame.EnterCode("1234").PasscodeUiSprite.color);
            TestGame.SaveExitAndContinue(game);
            // The door is still open after the reload.
            Assert.True(GameObject.Find("CodeDoor").GetComponent<DoorWithCode>().IsOpen);
        }

        [Fact]
        public void BunkerAlarmCallsALootRocketThatLandsInTheZoneWithLootBackOnTheIsland()
        {
            var game = TestGame.StartNewGame();
            Use(game, Object.FindObjectOfType<BunkerDoor>());
            TestGame.Click(TestGame.EnterCode("1234").EnterButton);
            // Until waits until the button exists, because the correct code loads the bunker
            // scene.
            var button = TestGame.Until(() => Object.FindObjectOfType<BunkerButtonController>());
            Use(game, button);
            // A second press of E in place follows the button use, and a second of running then
            // shows the button disabled.
            Use(game, null);
            Engine.Run(1f);
            Assert.Equal(button.DisabledButtonColor, button.ButtonRenderer.materials[button.MaterialIndex].color);
            Assert.Equal("OihBunkerScene", SceneManager.GetActiveScene().name);
            // The alarm stays in the bunker scene and only sets a flag to spawn a rocket.
            Assert.True(game.LevelManager.Player.PlayerStatsController.NeedSpawnLootRocket);

            game.DataManager.SaveLoadManager.TravelToScene("MainIsland");
            var rocket = TestGame.Until(() => Object.FindObjectOfType<LootRocketController>());
            // The flag is cleared once the rocket exists on the island.
            Assert.False(game.LevelManager.Player.PlayerStatsController.NeedSpawnLootRocket);
            Engine.Run(rocket.FlightTime + 1f);
            var landing = rocket.transform.position;
            Assert.True(rocket.Landed);
            // The landing must have z between 100 and 200 and x between z − 200 and 0.
            Assert.InRange(landing.x, landing.z - 200f, 0f);
            Assert.InRange(landing.z, 100f, 200f);
            Use(game, rocket.GetComponentInChildren<LootInventoryBox>());
            Assert.Equal(20, game.LevelManager.Player.InventoryController.PlayerInventory.GetAmountResourceByName("pistol_ammo"));
            Assert.Empty(game.DataManager.GameErrors);
        }

        [Fact]
        public void ElevatorButtonsAndFloorCallsMoveTheCabin()
        {
            var game = TestGame.StartNewGame();
            var elevator = Object.FindObjectOfType<HouseElevatorController>();
            var buttons = Object.FindObjectsOfType<HouseElevatorButtonController>();
            Use(game, buttons.First(b => b.ButtonType == HouseElevatorButtonType.Up));
            Engine.Run(4f);
            // Up lifts the cabin to y 7 within 4 s, where it stops.
            Assert.Equal(7f, elevator.transform.position.y, 3);
            Assert.Equal(HouseElevatorState.Stop, elevator.State);

            // Using the Shaft1 transform calls the cabin to that floor. Each later move covers 3 m
            // in 2 s: 7 to 4 for the call, then 4 to 1 for Down.
            Use(game, GameObject.Find("Shaft1").transform);
            Engine.Run(2f);
            Assert.Equal(4f, elevator.transform.position.y, 3);
            Use(game, buttons.First(b => b.ButtonType == HouseElevatorButtonType.Down));
            Engine.Run(2f);
            Assert.Equal(1f, elevator.transform.position.y, 3);
        }

        [Fact]
        public void MapShowsThePlayerArrowAndDriftingCloudsAndClosesBackToTheGame()
        {
            var game = TestGame.StartNewGame();
            var screen = (UiGameScreenView)game.DisplayManager.CurrentScreen;
            TestGame.Click(screen.ModeButtons.MapButton);
            // Opening and closing the map at once still returns to the simple HUD. Movement is
            // unlocked, and after 0.2 s the main camera is back.
            TestGame.Click(screen.MapPanel.CloseButton);
            Assert.Equal("HUD_Simple", screen.ScreenMode);
            Assert.False(game.LevelManager.Player.PlayerMovementController.Locked);
            Engine.Run(0.2f);
            Assert.Equal("Main Camera", Camera.main.name);

            // Turning the player 90° before opening the map is what the arrow's 90° heading below
            // is checked against.
            game.LevelManager.Player.CachedTransform.rotation = Quaternion.Euler(0f, 90f, 0f);
            TestGame.Click(screen.ModeButtons.MapButton);
            var clouds = TestGame.Until(() => Object.FindObjectOfType<MapCloudsManager>());
            Engine.Run(0.2f);
            var arrow = Object.FindObjectOfType<PlayerArrowController>().transform;
            Assert.Equal("HUD_Map", screen.ScreenMode);
            Assert.Equal(40f / 3826f * 50f, arrow.localPosition.x, 3);
            Assert.Equal(90f, arrow.localEulerAngles.y, 1);
            // A cloud not marked IsFree is one in use, and it must move within a single frame.
            var cloud = clouds.Clouds.Find(c => !c.IsFree).transform;
            var cloudPosition = cloud.position;
            Engine.Tick(TestGame.Frame);
            Assert.NotEqual(cloudPosition, cloud.position);

            TestGame.Click(screen.MapPanel.CloseButton);
            Assert.Equal("HUD_Simple", screen.ScreenMode);
            Assert.False(game.LevelManager.Player.PlayerMovementController.Locked);
            // Closing turns the map camera off and gives the view back to the main camera.
            Assert.False(clouds.MapCamera.enabled);
            Assert.Equal("Main Camera", Camera.main.name);
        }

        [Fact]
        public void NpcZonePlacesItsPatrollingNpcAwayFromThePlayer()
        {
            var game = TestGame.StartNewGame();
            var npc = Object.FindObjectOfType<SimpleNpc>();
            var start = npc.CachedTransform.position;
            Assert.InRange(start.x, 520f, 670f);
            Assert.InRange(start.z, 0f, 100f);
            // The NPC starts inside the zone, at least 50 m from the player, with 5 to 14
            // waypoints, and starts patrolling within a second.
            Assert.True((start - game.LevelManager.Player.CachedTransform.position).magnitude >= 50f);
            Assert.InRange(npc.AiBrain.PatrolWaypoints.Count, 5, 14);
            Engine.Run(1f);
            Assert.NotEqual(start, npc.CachedTransform.position);

            var zone = Object.FindObjectOfType<HumanNpcSpawnZone>();
            foreach (Transform corner in zone.transform)
            {
                // Each corner is shrunk to a tenth of its offset from (520, 1, 0) and placed
                // around the player, so the whole zone now lies close to the player.
                corner.position = game.LevelManager.Player.CachedTransform.position + (corner.position - new Vector3(520f, 1f, 0f)) * 0.1f;
            }
            start = npc.CachedTransform.position;
            zone.Init(game);
            // Running Init on the shrunken zone leaves the NPC where it was.
            Assert.Equal(start, npc.CachedTransform.position);
        }

        [Fact]
        public void ClustersFarFromThePlayerTurnOffAndComeBackNearThem()
        {
            var game = TestGame.StartNewGame();
            var space = game.LevelManager.GameSpaceManager;
            // At the start one cluster is active, and it holds one mine source.
            Assert.Single(space.GetActiveClusters().Single().MineSources);
            game.LevelManager.Player.CachedTransform.position = new Vector3(1000f, 1f, 1000f);
            Engine.Tick(TestGame.Frame);
            // One frame after the player is moved to (1000, 1, 1000), no cluster is active. Back
            // at (40, 1, 25), one cluster is active again.
            Assert.Empty(space.GetActiveClusters());
            game.LevelManager.Player.CachedTransform.position = new Vector3(40f, 1f, 25f);
            Engine.Tick(TestGame.Frame);
            Assert.Single(space.GetActiveClusters());
        }
    }
}
