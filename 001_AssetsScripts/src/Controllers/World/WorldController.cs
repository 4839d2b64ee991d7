/*
 * Init always adds a GameTimeController to this object. Outside the bunker it also creates the
 * weather manager and the sky controller, and it initializes a RealSunPlaceController when the
 * scene has one. Update drives the clock, then the sky, then the weather, all with the same frame
 * time. IsOnlyTimeGameController reports bunker mode.
 */
using Assets.Scripts.Controllers.World.Wheather;
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    /// <summary>
    /// Runs the world's time each frame. On the island it also runs the sky, the sun and the
    /// weather; in the bunker only the game clock runs.
    /// </summary>
    public class WorldController : MonoBehaviour
    {
        private bool _isBunker;

        public GameTimeController GameTimeController { get; private set; }
        public SkyTimeChangeController SkyTimeChangeController { get; private set; }
        public WeatherManager WeatherManager { get; private set; }

        public void Init(GameManager gameManager, bool isBunker)
        {
            _isBunker = isBunker;
            GameTimeController = gameObject.AddComponent<GameTimeController>();
            GameTimeController.Initialize(gameManager);

            if (isBunker)
            {
                // In the bunker, WeatherManager and SkyTimeChangeController stay null, so callers
                // check IsOnlyTimeGameController before using them.
                return;
            }

            WeatherManager = new WeatherManager();
            SkyTimeChangeController = gameObject.AddComponent<SkyTimeChangeController>();
            SkyTimeChangeController.Init(gameManager);
            // The sun controller is optional; it is not stored here and is not updated from
            // Update.
            var sunPlaceController = FindObjectOfType<RealSunPlaceController>();
            if (sunPlaceController != null)
            {
                sunPlaceController.Initialize(gameManager);
            }
        }

        public bool IsOnlyTimeGameController()
        {
            return _isBunker;
        }

        void Update()
        {
            var deltaTime = Time.deltaTime;
            // Init must run before the first Update, because GameTimeController is created there.
            GameTimeController.ManualUpdate(deltaTime);
            if (!_isBunker)
            {
                SkyTimeChangeController.ManualUpdate(deltaTime);
                WeatherManager.ManualUpdate(deltaTime);
            }
        }
    }
}
