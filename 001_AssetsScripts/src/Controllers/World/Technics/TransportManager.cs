using System.Collections.Generic;
using Assets.Scripts.Models.SaveModels;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Technics
{
    /// <summary>
    /// The cars of the scene: starts them, saves and restores them in scene order, and brings
    /// them back to where the scene placed them.
    /// </summary>
    public class TransportManager : MonoBehaviour
    {
        private GameManager _gameManager;
        private OihCarController[] _cars;
        private Vector3[] _startPositions;
        private Quaternion[] _startRotations;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            _cars = FindObjectsOfType<OihCarController>();
            _startPositions = new Vector3[_cars.Length];
            _startRotations = new Quaternion[_cars.Length];
            for (int i = 0; i < _cars.Length; i++)
            {
                _startPositions[i] = _cars[i].transform.position;
                _startRotations[i] = _cars[i].transform.rotation;
                _cars[i].Init(gameManager);
            }
        }

        public List<CarSaveModel> GetItemsToSerialize()
        {
            var models = new List<CarSaveModel>();
            foreach (var car in _cars)
            {
                models.Add(new CarSaveModel
                {
                    Position = car.transform.position,
                    EulerAngles = car.transform.rotation.eulerAngles,
                    GasLevel = car.GasLevel,
                    LightsOn = car.CarHeadlightGo.activeSelf
                });
            }
            return models;
        }

        /// <summary>
        /// A new game, or a scene saved without cars, starts every car at its place with a full
        /// tank and the lights off; otherwise the saved state comes back.
        /// </summary>
        public void RefreshCarsData(bool newGame)
        {
            var savedCars = newGame ? null : GetSavedCars();
            for (int i = 0; i < _cars.Length; i++)
            {
                var car = _cars[i];
                car.StopDriving();
                if (savedCars != null && i < savedCars.Count)
                {
                    car.transform.position = savedCars[i].Position;
                    car.transform.rotation = Quaternion.Euler(savedCars[i].EulerAngles);
                    car.GasLevel = savedCars[i].GasLevel;
                    car.CarHeadlightGo.SetActive(savedCars[i].LightsOn);
                }
                else
                {
                    PlaceAtStart(i);
                    car.GasLevel = car.MaxGasLevel;
                    car.CarHeadlightGo.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Puts every car back at its place; a player at the wheel gets out first.
        /// </summary>
        public void RespawnCar()
        {
            var player = _gameManager.LevelManager.Player;
            if (player.WorldInteractionController.CarController != null)
            {
                player.WorldInteractionController.ExitCar();
            }

            for (int i = 0; i < _cars.Length; i++)
            {
                _cars[i].StopDriving();
                PlaceAtStart(i);
            }
        }

        private void PlaceAtStart(int carIndex)
        {
            _cars[carIndex].transform.position = _startPositions[carIndex];
            _cars[carIndex].transform.rotation = _startRotations[carIndex];
        }

        private List<CarSaveModel> GetSavedCars()
        {
            var scenesData = _gameManager.DataManager.SaveLoadManager.GameWorldSaveModel.AllScenesSaveModel.ScenesData;
            SceneSaveModel sceneModel;
            if (!scenesData.TryGetValue(_gameManager.LevelManager.SelectedScene, out sceneModel))
            {
                return null;
            }
            return sceneModel.Cars;
        }
    }
}
