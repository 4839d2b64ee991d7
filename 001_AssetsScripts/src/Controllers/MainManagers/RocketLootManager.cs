/*
 * Spawns the loot rocket when a saved game records that one should appear. Init must run first: it
 * stores the GameManager and finds the zone whose random points serve as the rocket's destination.
 * RestoreRocketStateFromSaveModel then creates the rocket, sends it toward a random zone point and
 * clears the player's spawn flag.
 */
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Controllers.World.Loot;
using Assets.Scripts.Controllers.ZoneSystem;
using Assets.Scripts.Models.Items.SpecialItems;
using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers {
    public class RocketLootManager : MonoBehaviour, IInitializable {
        private GameManager _gameManager;
        
        private TriangulateZoneApi _triangulateZoneApi;
        
        public void Init(GameManager gameManager) {
            _gameManager = gameManager;
            // Needs an active scene object named "LootRocketZone" with a TriangulateZoneApi.
            // GameObject.Find returns null otherwise, and the GetComponent call then throws.
            _triangulateZoneApi = GameObject.Find("LootRocketZone").GetComponent<TriangulateZoneApi>();
        }
        
        public void RestoreRocketStateFromSaveModel(bool state) {
            if (!state) {
                return;
            }

            SpawnLootRocket();
                
            _gameManager.LevelManager.Player.PlayerStatsController.SetSpawnRocketState(false);
        }

        private void SpawnLootRocket() {
            var rocketObject = GameResourcesManager.InstantiateFromReference("LootRocket", null, false);
            rocketObject.transform.position = new Vector3(-261.5f, 157.6f, 3760.94f);

            rocketObject.GetComponent<LootPoint>().Init(_gameManager);
            var rocket = rocketObject.GetComponent<LootRocketController>();
            // The destination is a fresh random zone point on each spawn.
            rocket.MoveTo(_triangulateZoneApi.GetRandomPointVector3());
        }
    }
}
