/*
 * Scene object that opens the world map dialog when the player uses it. It looks up the
 * GameManager in Start.
 */
using UnityEngine;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.UI.UiBaseControllers;

namespace Assets.Scripts.Controllers.World.Boats
{
    public class BoatController : MonoBehaviour, IBaseInteractive
    {
        private GameManager _gameManager;
        private GameObject _worldMapPrefab;
        private UiBaseDialogView _worldMapPanel;

        public bool OneTimeUse { get; set; }
        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }

        void Start()
        {
            _gameManager = FindObjectOfType<GameManager>();
        }

        /// <summary>
        /// Every use reports success, and the player argument is ignored.
        /// </summary>
        public bool Use(PlayerViewController pvc = null)
        {
            _gameManager.DisplayManager.ShowDialogView("WorldMapPanel");
            return true;
        }

        /// <summary>
        /// The boat never reports itself as in use.
        /// </summary>
        public bool IsUsing()
        {
            return false;
        }
    }
}
