/*
 * Once initialized, moves this object each frame to 10000 units from the player, opposite the sun
 * transform's forward direction.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{  
    public class RealSunPlaceController : MonoBehaviour
    {
        public Transform SunTransform;
        public Transform MoonTransform;
        private GameManager _gameManager; 
        private Transform _playerTransform;
        private Transform _cachedTransform;
        private Vector3 _vecToInverse;

        private bool _initialized;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            _playerTransform = _gameManager.LevelManager.Player.CachedTransform;
            _cachedTransform = transform;

            _initialized = true;
        }

        void Update()
        {
            if(_initialized == false){return;}

            // The offset is along the negative of SunTransform.forward, so the object follows the
            // player while staying on the sun's side.
            _cachedTransform.position =  _playerTransform.position + SunTransform.forward*-1f*10000f;
        }
    }
}
