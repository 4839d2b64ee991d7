/*
 * An input command that toggles the player's auto-aim mode and updates the game screen's mode
 * button to match. It does nothing while movement is locked.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using UnityEngine;

namespace Assets.Scripts.Controllers.PlayerControls.InputCommands
{
    public class AutoAimCommand : BaseCommand
    {
        private PlayerViewController _playerViewController;

        public AutoAimCommand(GameManager gameManager) : base(gameManager)
        {
            _playerViewController = gameManager.LevelManager.Player;
        }
        public override void Run(Vector2? value)
        {
            if (_playerViewController.PlayerMovementController.Locked)
            {
                return;
            }

            // The new state is the opposite of the current mode in the world interaction
            // controller, so each run flips it.
            var newAutoAimState = !_playerViewController.WorldInteractionController.AutoAimMode;
            _playerViewController.SetAutoAimMode(newAutoAimState);
            // Keeps the button in step with the mode that was just set.
            _playerViewController.PlayerUiController.GameScreenView.ModeButtons.ChangeAutoAimModeButtonState(
                newAutoAimState);
        }
    }
}
