using UnityEngine;

namespace Assets.Scripts.Models.SaveModels.NewSaveSystem
{
    /// <summary>
    /// A scene object whose state is saved with the scene. Objects with state of their own
    /// override GetModel and SetModel.
    /// </summary>
    public class BaseSceneObject : MonoBehaviour
    {
        public virtual BaseSceneSaveModel GetModel()
        {
            return new BaseSceneSaveModel();
        }

        public virtual void SetModel(BaseSceneSaveModel saveModel)
        {
        }
    }
}
