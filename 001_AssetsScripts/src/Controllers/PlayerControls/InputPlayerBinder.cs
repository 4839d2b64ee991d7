using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.PlayerControls.InputCommands;
using UnityEngine;

namespace Assets.Scripts.Controllers.PlayerControls
{
    /// <summary>
    /// Turns the player's buttons into actions. A: jump. B: inventory. X: reload. Y: grab the
    /// object in front, or put the carried one down. Use: a tap uses the object in front, or
    /// attacks when there is none; held for LongTapTime it gives the object in front its long-tap
    /// use. The attack button attacks with what the hands hold, whatever is in front. The stick
    /// moves the player and runs from RunInputValue forward. The car buttons drive.
    /// </summary>
    public class InputPlayerBinder
    {
        /// <summary>
        /// The movement controller pushes the player down by full gravity every frame, so a jump
        /// has to outrun it: 15 lifts the player about 1.4 m.
        /// </summary>
        private const float JumpSpeed = 15f;
        private const float RunInputValue = 50f;
        private const float FullInputValue = 100f;
        private const float LongTapTime = 0.6f;

        private readonly PlayerViewController _player;
        private readonly AttackCommand _attackCommand;
        private readonly AutoAimCommand _autoAimCommand;
        private bool _useButtonHeld;
        private float _useButtonHeldTime;
        private bool _longTapDone;

        public InputPlayerBinder(GameManager gameManager)
        {
            _player = gameManager.LevelManager.Player;
            _attackCommand = new AttackCommand(gameManager);
            _autoAimCommand = new AutoAimCommand(gameManager);
        }

        public void ManualUpdate(float deltaTime)
        {
            if (!_useButtonHeld || _longTapDone)
            {
                return;
            }

            _useButtonHeldTime += deltaTime;
            if (_useButtonHeldTime >= LongTapTime)
            {
                _longTapDone = true;
                _player.WorldInteractionController.LongTapUseObjectInFront();
            }
        }

        /// <summary>
        /// No value means the stick was let go. The movement controller takes the stick as a share
        /// of FullInputValue.
        /// </summary>
        public void LeftAccelerationChanged(Vector2? value = null)
        {
            var move = value.HasValue ? value.Value : Vector2.zero;
            _player.PlayerMovementController.OnPlayerMove(move / FullInputValue);
            _player.PlayerMovementController.SetRunMode(move.y >= RunInputValue);
        }

        public void UseButtonPressed(GameObject go = null, bool pressed = false)
        {
            if (pressed)
            {
                _useButtonHeld = true;
                _useButtonHeldTime = 0f;
                _longTapDone = false;
                return;
            }

            if (_useButtonHeld && !_longTapDone && !_player.WorldInteractionController.UseObjectInFront())
            {
                _attackCommand.Run();
            }
            _useButtonHeld = false;
        }

        public void AButtonPressed()
        {
            if (!_player.PlayerMovementController.Locked && _player.PlayerMovementController.CharacterController.isGrounded)
            {
                _player.PlayerMovementController.OnPlayerJump(JumpSpeed);
            }
        }

        public void BButtonPressed()
        {
            InventoryButtonClicked(null);
        }

        public void XButtonPressed()
        {
            ReloadButtonClicked(null);
        }

        public void YButtonPressed()
        {
            if (!_player.PlayerEquipmentController.StopGrabItem())
            {
                _player.WorldInteractionController.GrabObjectInFront();
            }
        }

        public void ReloadButtonClicked(GameObject go)
        {
            _player.PlayerEquipmentController.ReloadClicked();
        }

        public void AttackButtonClicked(GameObject go)
        {
            _attackCommand.Run();
        }

        public void AutoAimButtonClicked(GameObject go)
        {
            _autoAimCommand.Run();
        }

        public void InventoryButtonClicked(GameObject go)
        {
            _player.PlayerUiController.GameScreenView.PlayerPanel.Show();
        }

        public void CraftButtonClicked(GameObject go)
        {
            _player.PlayerUiController.GameScreenView.CraftPanel.Show();
        }

        public void MapButtonClicked(GameObject go)
        {
            _player.PlayerUiController.GameScreenView.MapPanel.Show();
        }

        public void CharacterStatsButtonClicked(GameObject go)
        {
            _player.PlayerUiController.GameScreenView.PlayerPanel.Show();
        }

        public void LeftRotateCarClicked(GameObject go, bool pressed)
        {
            _player.WorldInteractionController.CarController.SetSteer(pressed ? -1f : 0f);
        }

        public void RightRotateCarClicked(GameObject go, bool pressed)
        {
            _player.WorldInteractionController.CarController.SetSteer(pressed ? 1f : 0f);
        }

        public void MoveForwardCarClicked(GameObject go, bool pressed)
        {
            _player.WorldInteractionController.CarController.SetThrottle(pressed ? 1f : 0f);
        }

        public void MoveBackCarClicked(GameObject go, bool pressed)
        {
            _player.WorldInteractionController.CarController.SetThrottle(pressed ? -1f : 0f);
        }

        public void LeaveCarClicked(GameObject go)
        {
            _player.WorldInteractionController.ExitCar();
        }

        public void CarLightClicked(GameObject go)
        {
            _player.WorldInteractionController.CarController.SwitchLights();
            _player.PlayerUiController.GameScreenView.CarControl.RefreshCarLightsButton();
        }
    }
}
