/*
 * An input command that triggers the equipped item's attack. It does nothing while the player's
 * movement is locked or another player action is running, and it ignores its input value.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using UnityEngine;

namespace Assets.Scripts.Controllers.PlayerControls.InputCommands
{
    public class AttackCommand : BaseCommand
    {
        private PlayerViewController _playerViewController;
        public AttackCommand(GameManager gameManager) : base(gameManager)
        {
            // The player is captured once, so it must already exist when the command is
            // constructed.
            _playerViewController = gameManager.LevelManager.Player;
        }
        public override void Run(Vector2? value)
        {
            if (_playerViewController.PlayerMovementController.Locked)
            {
                return;
            }

            if (_playerViewController.CurrentPlayerAction != null)
            {
                return;
            }

            // Both checks above must pass first.
            _playerViewController.PlayerEquipmentController.AttackClicked();
        }
    }
}
