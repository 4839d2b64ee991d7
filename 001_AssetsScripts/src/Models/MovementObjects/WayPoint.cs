using UnityEngine;

namespace Assets.Scripts.Models.MovementObjects
{
    /// <summary>
    /// A point a moving object travels to.
    /// </summary>
    public class WayPoint : MonoBehaviour
    {
        public Transform CachedTransform { get; private set; }

        public void Init()
        {
            CachedTransform = transform;
        }
    }
}
