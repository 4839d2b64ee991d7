using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.UI.GameUi.InteractiveItemDialogs;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Technics
{
    /// <summary>
    /// A drivable car. Using it seats the player; a long tap shows its condition. While driven,
    /// throttle and steering from the car controls move it, and the distance driven burns gas.
    /// With an empty tank it only rolls to a stop.
    /// </summary>
    public class OihCarController : MonoBehaviour, IBaseInteractive, ILongTapInteractive
    {
        public const string ConditionDialog = "CarConditionDialogView";

        public GameObject CarHeadlightGo;
        public Transform DriverPlace;
        public float MaxGasLevel = 60f;
        public float MaxSpeed = 15f;
        public float Acceleration = 5f;
        public float TurnSpeed = 60f;
        public float GasPerMeter = 0.01f;

        private GameManager _gameManager;
        private float _throttle;
        private float _steer;

        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }
        public float GasLevel { get; set; }
        public float Speed { get; private set; }

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            MainGameObject = gameObject;
        }

        public bool Use(PlayerViewController pvc = null)
        {
            var player = pvc != null ? pvc : _gameManager.LevelManager.Player;
            player.WorldInteractionController.EnterCar(this);
            return true;
        }

        public void ByLongTapUse()
        {
            var dialog = (CarConditionDialogView)_gameManager.DisplayManager.ShowDialogView(ConditionDialog);
            dialog.Refresh(this);
        }

        /// <summary>
        /// 1 drives forward, -1 backward, 0 lets the car roll to a stop.
        /// </summary>
        public void SetThrottle(float throttle)
        {
            _throttle = throttle;
        }

        /// <summary>
        /// -1 turns left, 1 right, 0 goes straight.
        /// </summary>
        public void SetSteer(float steer)
        {
            _steer = steer;
        }

        public void SwitchLights()
        {
            CarHeadlightGo.SetActive(!CarHeadlightGo.activeSelf);
        }

        public void StopDriving()
        {
            _throttle = 0f;
            _steer = 0f;
            Speed = 0f;
        }

        void Update()
        {
            var deltaTime = Time.deltaTime;
            var targetSpeed = GasLevel > 0f ? _throttle * MaxSpeed : 0f;
            Speed = Mathf.MoveTowards(Speed, targetSpeed, Acceleration * deltaTime);
            if (Speed == 0f)
            {
                return;
            }

            var turn = _steer * TurnSpeed * deltaTime * Mathf.Sign(Speed);
            transform.rotation = transform.rotation * Quaternion.Euler(0f, turn, 0f);
            var distance = Speed * deltaTime;
            transform.position += transform.forward * distance;
            GasLevel = Mathf.Max(0f, GasLevel - Mathf.Abs(distance) * GasPerMeter);
        }
    }
}
