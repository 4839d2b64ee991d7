/*
 * Moves and turns the player marker on the map. Each frame it copies the player's yaw and scales
 * the player's world X/Z position into the local half-size of the parent BoxCollider. Init must
 * have run first, and it needs a BoxCollider on this object or a parent, plus the player from the
 * level manager.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.Map
{
    public class PlayerArrowController : MonoBehaviour
    {
        private bool _initialized = false;
        private int _textureSizeXhalf;
        private int _textureSizeYhalf;
        private Transform _playerTransform;
        private GameManager _gameManager;
        private Vector2 _playerOnMapPoint;
        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            var box = transform.GetComponentInParent<BoxCollider>();
            // The half-sizes are rounded to whole units. For example, a box 10 wide gives 5.
            _textureSizeXhalf = Mathf.RoundToInt(box.size.x * 0.5f);
            _textureSizeYhalf = Mathf.RoundToInt(box.size.z * 0.5f);
            _playerTransform = gameManager.LevelManager.Player.CachedTransform;
            transform.localEulerAngles = new Vector3(0, gameManager.LevelManager.Player.CachedTransform.rotation.eulerAngles.y,
                0);
            _initialized = true;
        }
        void Update()
        {
            if (!_initialized)
            {
                return;
            }
            transform.localEulerAngles = new Vector3(0, _playerTransform.rotation.eulerAngles.y, 0);
            // World Z maps to the marker's local Z. For example, a player at x = 1913 with a
            // half-size of 5 gives 1913 / 3826 × 5 = 2.5.
            _playerOnMapPoint = new Vector2(_playerTransform.position.x / 3826f * _textureSizeXhalf,
                _playerTransform.position.z / 3826f * _textureSizeYhalf);
            // The marker sits 0.05 units above the map plane.
            transform.localPosition = new Vector3(_playerOnMapPoint.x, 0.05f, _playerOnMapPoint.y);
        }
    }
}
