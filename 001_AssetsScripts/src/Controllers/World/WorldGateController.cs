using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    /// <summary>
    /// The edge of the playable world: a circle of WorldRadius around this object. A player who
    /// goes past it is put back on it.
    /// </summary>
    public class WorldGateController : MonoBehaviour
    {
        public float WorldRadius = 2000f;

        private GameManager _gameManager;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        void Update()
        {
            if (_gameManager == null)
            {
                return;
            }

            var playerTransform = _gameManager.LevelManager.Player.CachedTransform;
            var offset = playerTransform.position - transform.position;
            offset.y = 0f;
            if (offset.sqrMagnitude > WorldRadius * WorldRadius)
            {
                var border = transform.position + offset.normalized * WorldRadius;
                playerTransform.position = new Vector3(border.x, playerTransform.position.y, border.z);
            }
        }
    }
}
