using UnityEngine;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// An object that an activator sets off; subclasses react in OnActivate.
    /// </summary>
    public class BaseActivatedObject : MonoBehaviour
    {
        public void Activate(BaseActivator activator = null)
        {
            OnActivate(activator);
        }

        protected virtual void OnActivate(BaseActivator activator = null)
        {
        }
    }
}
