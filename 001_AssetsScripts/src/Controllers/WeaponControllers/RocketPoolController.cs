using System.Collections.Generic;
using Assets.Scripts.Models.Items.SpecialItems;
using UnityEngine;

namespace Assets.Scripts.Controllers.WeaponControllers
{
    /// <summary>
    /// Keeps fired rockets for reuse. A rocket that has gone back to the pool is free and is handed
    /// out again before a new one is made from the "Rocket" prefab.
    /// </summary>
    public class RocketPoolController : MonoBehaviour
    {
        private const string ROCKET_PREFAB = "Rocket";

        private readonly List<RocketController> _rockets = new List<RocketController>();
        private GameManager _gameManager;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        public RocketController CreateRocket(ItemRocket rocketItem)
        {
            RocketController rocket = _rockets.Find(r => r.IsFree);
            if (rocket == null)
            {
                rocket = GameResourcesManager.InstantiateFromReference(ROCKET_PREFAB, null, false).GetComponent<RocketController>();
                rocket.SetRoot(transform);
                _rockets.Add(rocket);
            }
            rocket.transform.parent = null;
            rocket.BaseItemRocket = rocketItem;
            return rocket;
        }
    }
}
