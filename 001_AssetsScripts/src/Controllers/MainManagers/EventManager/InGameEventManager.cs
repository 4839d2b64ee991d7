using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers.EventManager
{
    /// <summary>
    /// Carrier of in-game events, created by LevelManager and connected once the island is set up.
    /// </summary>
    public class InGameEventManager : MonoBehaviour
    {
        private GameManager _gameManager;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
        }
    }
}
