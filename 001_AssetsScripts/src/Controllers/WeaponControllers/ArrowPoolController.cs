using UnityEngine;

namespace Assets.Scripts.Controllers.WeaponControllers
{
    /// <summary>
    /// Level manager of the bow's arrows.
    /// </summary>
    public class ArrowPoolController : MonoBehaviour
    {
        private GameManager _gameManager;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
        }
    }
}
