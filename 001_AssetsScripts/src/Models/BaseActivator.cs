using UnityEngine;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// Activates its linked object, passing itself along.
    /// </summary>
    public class BaseActivator : MonoBehaviour
    {
        public BaseActivatedObject LinkedObject;

        public void Activate()
        {
            if (LinkedObject != null)
            {
                LinkedObject.Activate(this);
            }
        }
    }
}
