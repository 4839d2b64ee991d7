using UnityEngine;

namespace Assets.Scripts.Controllers.Characters
{
    /// <summary>
    /// A creature the player's auto-aim can lock on: aimed at its position raised by
    /// AutoAimYOffset.
    /// </summary>
    public class NearAnimal : MonoBehaviour
    {
        public float AutoAimYOffset = 1f;

        public Transform CachedTransform { get; private set; }

        protected virtual void Awake()
        {
            CachedTransform = transform;
        }
    }
}
