using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.World.Technics;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive.Interfaces;
using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    /// <summary>
    /// The player's dealings with the world: the object in front of the camera (used or grabbed),
    /// the carried object, the car being driven, the nearest creature for auto-aim, and water
    /// around the head.
    /// </summary>
    public class PlayerWorldInteractionController
    {
        private const float UseDistance = 3f;
        private const float AutoAimDistance = 20f;
        private const float CarryDistance = 2f;
        private const float CarExitDistance = 2.5f;
        private const string UnderwaterSound = "underwater_sounds";

        private readonly GameManager _gameManager;
        private readonly PlayerViewController _player;
        private readonly PlayerHeadObject _head;
        private readonly WaterVolumeController[] _waterVolumes;
        private IMoveable _carriedObject;
        private bool _headUnderWater;

        /// <summary>
        /// The carry point is made in front of the camera pivot. The player's PlayerHeadObject is
        /// linked to the player, and a PlayerSwimController is added.
        /// </summary>
        public PlayerWorldInteractionController(GameManager gameManager)
        {
            _gameManager = gameManager;
            _player = gameManager.LevelManager.Player;

            var carryPoint = new GameObject("CarryObjectPoint").transform;
            carryPoint.parent = _player.PlayerMovementController.CameraPivot;
            carryPoint.localPosition = Vector3.forward * CarryDistance;
            carryPoint.localRotation = Quaternion.identity;
            CarryObjectPoint = carryPoint;

            _head = _player.GetComponentInChildren<PlayerHeadObject>();
            _head.Player = _player;
            _waterVolumes = Object.FindObjectsOfType<WaterVolumeController>();
            _player.gameObject.AddComponent<PlayerSwimController>().Initialize(_player);
        }

        public Transform CarryObjectPoint { get; private set; }
        public bool AutoAimMode { get; set; }
        public NearAnimal NearAnimal { get; private set; }

        /// <summary>
        /// The car the player drives, null on foot.
        /// </summary>
        public OihCarController CarController { get; private set; }

        public void ManualUpdate(float deltaTime)
        {
            UpdateNearAnimal();
            UpdateHeadInWater();
        }

        /// <summary>
        /// The nearest creature within AutoAimDistance, or null.
        /// </summary>
        private void UpdateNearAnimal()
        {
            NearAnimal nearest = null;
            var nearestSqrDistance = AutoAimDistance * AutoAimDistance;
            var position = _player.CachedTransform.position;
            foreach (var animal in Object.FindObjectsOfType<NearAnimal>())
            {
                var sqrDistance = (animal.CachedTransform.position - position).sqrMagnitude;
                if (sqrDistance < nearestSqrDistance)
                {
                    nearestSqrDistance = sqrDistance;
                    nearest = animal;
                }
            }
            NearAnimal = nearest;
        }

        /// <summary>
        /// The head object hears of each change of the camera going in or out of a water volume.
        /// </summary>
        private void UpdateHeadInWater()
        {
            var cameraPosition = _player.PlayerCameraFxController.PlayerCamera.transform.position;
            var underWater = false;
            foreach (var waterVolume in _waterVolumes)
            {
                if (waterVolume.IsPointInside(cameraPosition))
                {
                    underWater = true;
                }
            }

            if (underWater != _headUnderWater)
            {
                _headUnderWater = underWater;
                _head.UnderWater(underWater);
            }
        }

        /// <summary>
        /// Under water the underwater sound loops and items not for underwater use leave the hands.
        /// </summary>
        public void SetUnderwaterMode(bool underwater)
        {
            _player.PlayerStatsController.IsUnderWater = underwater;
            if (underwater)
            {
                _player.PlayerEquipmentController.UnderwaterOn();
                _gameManager.SoundManager.PlayGameFx(UnderwaterSound, 0f, 1f, true);
            }
            else
            {
                _gameManager.SoundManager.StopGameFx(UnderwaterSound, 0f);
            }
        }

        /// <summary>
        /// A raycast that passes through the player's own collider.
        /// </summary>
        public bool RaycastIgnorePlayer(Ray ray, out RaycastHit hit, float maxDistance)
        {
            var playerCollider = _player.PlayerMovementController.CharacterController;
            var colliderEnabled = playerCollider.enabled;
            playerCollider.enabled = false;
            var result = Physics.Raycast(ray, out hit, maxDistance);
            playerCollider.enabled = colliderEnabled;
            return result;
        }

        /// <summary>
        /// Uses the interactive object at the screen centre within UseDistance. False when there
        /// is none.
        /// </summary>
        public bool UseObjectInFront()
        {
            var target = GetComponentInFront<IBaseInteractive>();
            if (target == null)
            {
                return false;
            }
            target.Use(_player);
            return true;
        }

        /// <summary>
        /// Gives the object at the screen centre its long-tap use, when it has one.
        /// </summary>
        public void LongTapUseObjectInFront()
        {
            var target = GetComponentInFront<ILongTapInteractive>();
            if (target != null)
            {
                target.ByLongTapUse();
            }
        }

        /// <summary>
        /// Picks up the movable object at the screen centre and carries it until the grab item
        /// controller puts it down through PlaceMoveableObject. False when there is none.
        /// </summary>
        public bool GrabObjectInFront()
        {
            var moveable = GetComponentInFront<IMoveable>();
            if (moveable == null || !moveable.Grab(_player))
            {
                return false;
            }
            _carriedObject = moveable;
            _player.PlayerEquipmentController.GrabItem(((Component)moveable).gameObject);
            return true;
        }

        public void PlaceMoveableObject()
        {
            if (_carriedObject != null)
            {
                _carriedObject.Place();
                _carriedObject = null;
            }
        }

        /// <summary>
        /// Seats the player at the car's driver place; the hands give way to the car controls.
        /// </summary>
        public void EnterCar(OihCarController car)
        {
            CarController = car;
            _player.CachedTransform.parent = car.DriverPlace;
            _player.CachedTransform.localPosition = Vector3.zero;
            _player.CachedTransform.localRotation = Quaternion.identity;
            _player.PlayerEquipmentController.SetCarHands();
            _player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Car");
        }

        /// <summary>
        /// Stops the car and sets the player down on its left side, facing its way.
        /// </summary>
        public void ExitCar()
        {
            var car = CarController;
            CarController = null;
            car.StopDriving();
            _player.CachedTransform.parent = null;
            _player.CachedTransform.position = car.transform.position - car.transform.right * CarExitDistance;
            _player.CachedTransform.rotation = Quaternion.Euler(0f, car.transform.rotation.eulerAngles.y, 0f);
            _player.PlayerMovementController.ResetPrevPosition();
            _player.PlayerEquipmentController.SetEmptyHands();
        }

        private T GetComponentInFront<T>() where T : class
        {
            var ray = _player.PlayerCameraFxController.PlayerCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f));
            RaycastHit hit;
            if (!RaycastIgnorePlayer(ray, out hit, UseDistance))
            {
                return null;
            }
            return hit.collider.GetComponentInParent<T>();
        }
    }
}
