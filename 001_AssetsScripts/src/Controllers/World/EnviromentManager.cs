using System.Collections.Generic;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.SaveModels.NewSaveSystem;
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    /// <summary>
    /// The objects the loaded scene was built with: starts every IInitializable one (not the
    /// level's managers under the GameManager), and saves and restores the state of the scene
    /// objects that have a GlobalIDComponent, by its WorldId.
    /// </summary>
    public class EnviromentManager : MonoBehaviour
    {
        private readonly Dictionary<string, BaseSceneObject> _sceneObjects = new Dictionary<string, BaseSceneObject>();

        public void Init(GameManager gameManager)
        {
            foreach (var behaviour in FindObjectsOfType<MonoBehaviour>())
            {
                var initializable = behaviour as IInitializable;
                if (initializable != null && behaviour.GetComponentInParent<GameManager>() == null)
                {
                    initializable.Init(gameManager);
                }
            }

            foreach (var sceneObject in FindObjectsOfType<BaseSceneObject>())
            {
                var globalId = sceneObject.GetComponent<GlobalIDComponent>();
                if (globalId != null)
                {
                    _sceneObjects[globalId.WorldId] = sceneObject;
                }
            }
        }

        /// <summary>
        /// Objects with nothing to save give no model.
        /// </summary>
        public Dictionary<string, BaseSceneSaveModel> GetModels()
        {
            var models = new Dictionary<string, BaseSceneSaveModel>();
            foreach (var sceneObject in _sceneObjects)
            {
                var model = sceneObject.Value.GetModel();
                if (model != null)
                {
                    models[sceneObject.Key] = model;
                }
            }
            return models;
        }

        public void SetModels(Dictionary<string, BaseSceneSaveModel> enviromentObjects)
        {
            foreach (var sceneObject in _sceneObjects)
            {
                BaseSceneSaveModel model;
                if (enviromentObjects.TryGetValue(sceneObject.Key, out model))
                {
                    sceneObject.Value.SetModel(model);
                }
            }
        }
    }
}
