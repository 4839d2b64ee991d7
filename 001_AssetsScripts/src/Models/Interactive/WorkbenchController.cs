/*
 * Checks the player's distance every frame and tells the player when they come within Radius of
 * this workbench or leave it. It calls SetWorkbench or UnsetWorkbench only when that changes, and
 * Init must supply the game manager before anything happens.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World.Base;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
    /// <summary>
    /// A workbench: while the player stands within Radius, crafting uses it.
    /// </summary>
    public class WorkbenchController : MonoBehaviour, IInitializable
    {
        public float Radius = 3f;

        private GameManager _gameManager;
        private bool _playerNear;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        private void Update()
        {
            // Before Init, or while there is no player, the check is skipped and the remembered
            // state is left as it was.
            if (_gameManager == null || _gameManager.LevelManager.Player == null)
            {
                return;
            }
            PlayerViewController player = _gameManager.LevelManager.Player;
            // The test is inclusive: at exactly Radius, 3 by default, the player counts as near.
            bool near = Vector3.Distance(player.CachedTransform.position, transform.position) <= Radius;
            // Comparing with the last result sends one call per crossing rather than one every
            // frame.
            if (near == _playerNear)
            {
                return;
            }
            _playerNear = near;
            if (near)
            {
                player.SetWorkbench(this);
            }
            else
            {
                player.UnsetWorkbench(this);
            }
        }
    }
}
