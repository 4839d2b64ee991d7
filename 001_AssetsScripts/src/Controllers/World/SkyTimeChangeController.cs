/*
 * Drives the sky's time of day from the game clock. Init finds the scene's TOD_Sky object and its
 * child camera, and ManualUpdate turns the day-cycle fraction from GameTimeController into the
 * sky's hour each tick.
 */
using UnityEngine;


namespace Assets.Scripts.Controllers.World
{
    public class SkyTimeChangeController : MonoBehaviour
    {
        public TOD_Sky SkyController;
        public GameObject SkyboxCamera;

        private WorldController _worldController;
        private float _cyclePercentSmooth;

        private GameManager _gameManager;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            _worldController = gameManager.LevelManager.WorldController;

            InitSkyController();
        }

        private void InitSkyController()
        {
            // The found TOD_Sky replaces any value set in the inspector; if none is found the
            // field becomes null and ManualUpdate does nothing.
            SkyController = FindObjectOfType<TOD_Sky>();
            if (SkyController != null)
            {
              // The first Camera under the sky object, if any, is kept as the skybox camera.
              var camera=  SkyController.gameObject.GetComponentInChildren<Camera>();
                if (camera != null)
                {
                    SkyboxCamera = camera.gameObject;
                }
            }
        }

        public void ManualUpdate(float deltaTime)
        {
            if (_worldController != null && SkyController != null)
            {
                _cyclePercentSmooth = _worldController.GameTimeController.GetDayNightCycleSmoothPercent();
                // The fraction maps onto a 24-hour clock, e.g. 0.5 becomes hour 12 and 0.25
                // becomes hour 6.
                SkyController.Cycle.Hour = _cyclePercentSmooth * 24f;
            }
        }
    }
}
