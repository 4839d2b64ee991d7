/*
 * Runs the scene's fish pool for fishing. Initialize collects the child fish once and fills the
 * count. Each frame, Update advances the restock timer, then returns let-go fish to their home,
 * then picks the nearest live one. Nothing happens until Initialize has supplied a game manager.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.World.Underwater;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Spawn
{
    /// <summary>
    /// The fish of the scene, its children. NearFish is the nearest live fish within NearFishDistance of the
    /// player. FishSpawnCount is how many more can be caught; it grows by one every RestockTime
    /// seconds up to MaxFishCount. A fish let go after a catch swims again from its place.
    /// </summary>
    public class FishSpawnController : MonoBehaviour
    {
        public int MaxFishCount = 10;
        public float RestockTime = 300f;
        public float NearFishDistance = 10f;

        private GameManager _gameManager;
        private FishController[] _fishes;
        private float _restockTimer;

        public int FishSpawnCount { get; set; }
        public FishController NearFish { get; set; }

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            var fishes = new List<FishController>();
            foreach (Transform child in transform)
            {
                fishes.Add(child.GetComponent<FishController>());
            }
            // The array is fixed here, so fish added under this object later are never tracked.
            _fishes = fishes.ToArray();
            // Starting full means no restock time is counted until something lowers the count.
            FishSpawnCount = MaxFishCount;
        }

        void Update()
        {
            // Until Initialize runs there is no player to measure from.
            if (_gameManager == null)
            {
                return;
            }

            RestockFish(Time.deltaTime);

            var playerPosition = _gameManager.LevelManager.Player.CachedTransform.position;
            FishController nearest = null;
            // Starting at the limit squared means only fish closer than NearFishDistance qualify
            // (10 gives 100), so NearFish ends null when none do.
            var nearestSqrDistance = NearFishDistance * NearFishDistance;
            foreach (var fish in _fishes)
            {
                if (fish.NeedToBeFree)
                {
                    // A freed fish goes back to HomePosition alive and is measured in this same
                    // frame.
                    fish.transform.position = fish.HomePosition;
                    fish.NeedToBeFree = false;
                    fish.IsDead = false;
                }

                if (fish.IsDead)
                {
                    continue;
                }

                var sqrDistance = (fish.transform.position - playerPosition).sqrMagnitude;
                if (sqrDistance < nearestSqrDistance)
                {
                    nearestSqrDistance = sqrDistance;
                    nearest = fish;
                }
            }
            NearFish = nearest;
        }

        private void RestockFish(float deltaTime)
        {
            if (FishSpawnCount >= MaxFishCount)
            {
                // Resetting here means a gap that opens later waits a full RestockTime.
                _restockTimer = 0f;
                return;
            }

            _restockTimer += deltaTime;
            if (_restockTimer >= RestockTime)
            {
                // Subtracting keeps the overshoot: with 300 and a total of 300.5, 0.5 carries into
                // the next restock.
                _restockTimer -= RestockTime;
                FishSpawnCount++;
            }
        }
    }
}
