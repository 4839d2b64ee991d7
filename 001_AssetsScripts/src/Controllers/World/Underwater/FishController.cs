using UnityEngine;

namespace Assets.Scripts.Controllers.World.Underwater
{
    /// <summary>
    /// A fish swimming in circles of SwimRadius about the place it started from. A caught fish is
    /// dead, and once let go it waits to be set free again by the fish spawn controller.
    /// </summary>
    public class FishController : MonoBehaviour
    {
        public float SwimRadius = 2f;
        public float SwimSpeed = 1f;

        private float _angle;

        public Vector3 HomePosition { get; private set; }
        public bool IsDead { get; set; }
        public bool NeedToBeFree { get; set; }

        void Awake()
        {
            HomePosition = transform.position;
        }

        void Update()
        {
            if (IsDead)
            {
                return;
            }

            _angle += SwimSpeed / SwimRadius * Time.deltaTime;
            transform.position = HomePosition + new Vector3(Mathf.Cos(_angle), 0f, Mathf.Sin(_angle)) * SwimRadius;
        }
    }
}
