using Assets.Scripts.Controllers.ZoneSystem;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Spawn
{
    /// <summary>
    /// A zone, outlined by the TriangulateZoneApi on its object, that fills itself when started.
    /// </summary>
    public abstract class SpawnZone : MonoBehaviour
    {
        public GameManager GameManager { get; private set; }
        public TriangulateZoneApi ZoneApi { get; private set; }

        public void Init(GameManager gameManager)
        {
            GameManager = gameManager;
            ZoneApi = GetComponent<TriangulateZoneApi>();
            SpawnObjects();
        }

        protected abstract void SpawnObjects();
    }
}
