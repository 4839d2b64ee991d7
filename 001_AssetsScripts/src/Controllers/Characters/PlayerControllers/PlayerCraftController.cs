using System.Collections.Generic;
using Assets.Scripts.Models.Interactive;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    /// <summary>
    /// Tracks the workbenches the player stands at; the last one reached is the one crafting
    /// uses. The craft HUD's workbench marker shows while there is one.
    /// </summary>
    public class PlayerCraftController
    {
        private readonly List<WorkbenchController> _workbenches = new List<WorkbenchController>();
        private readonly PlayerViewController _player;

        public PlayerCraftController(GameManager gameManager)
        {
            _player = gameManager.LevelManager.Player;
        }

        public WorkbenchController CurrentWorkbench { get; private set; }

        public void SetWorkbench(WorkbenchController workbenchController)
        {
            _workbenches.Remove(workbenchController);
            _workbenches.Add(workbenchController);
            RefreshCurrentWorkbench();
        }

        public void UnsetWorkbench(WorkbenchController workbenchController)
        {
            _workbenches.Remove(workbenchController);
            RefreshCurrentWorkbench();
        }

        /// <summary>
        /// A workbench destroyed while the player stood at it no longer counts.
        /// </summary>
        public void ManualUpdate(float deltaTime)
        {
            if (_workbenches.RemoveAll(workbench => workbench == null) > 0)
            {
                RefreshCurrentWorkbench();
            }
        }

        private void RefreshCurrentWorkbench()
        {
            CurrentWorkbench = _workbenches.Count > 0 ? _workbenches[_workbenches.Count - 1] : null;
            _player.PlayerUiController.GameScreenView.CraftHud.WorkbenchMarker.SetActive(CurrentWorkbench != null);
        }
    }
}
