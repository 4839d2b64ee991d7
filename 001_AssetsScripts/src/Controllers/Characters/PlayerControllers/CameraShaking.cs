/*
 * Offsets the transform's local position from a rest position captured in Awake, and snaps it back
 * to rest on every frame when IsShaking is false. In looped mode the offset is a vertical sine bob
 * that runs until IsShaking is cleared. Shake switches to a one-off random jolt that fades out
 * over JoltTime and then clears IsShaking by itself.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    /// <summary>
    /// Shakes its transform about its rest position: a looped up-and-down bob at ShakeSpeed
    /// cycles per second, or a short random jolt from Shake.
    /// </summary>
    public class CameraShaking : MonoBehaviour
    {
        private const float JoltTime = 0.3f;

        public float BobAmplitude = 0.04f;
        public float JoltAmplitude = 0.1f;

        private Vector3 _restPosition;
        private float _phase;
        private float _joltTimeLeft;

        public bool IsShaking { get; set; }
        public bool Looped { get; set; }
        public float ShakeSpeed { get; set; }

        void Awake()
        {
            // The rest position is captured once, so any other change to the local position made
            // later is overwritten while this component runs.
            _restPosition = transform.localPosition;
        }

        public void Shake()
        {
            Looped = false;
            IsShaking = true;
            _joltTimeLeft = JoltTime;
        }

        void Update()
        {
            if (!IsShaking)
            {
                transform.localPosition = _restPosition;
                return;
            }

            if (Looped)
            {
                // The phase grows by 2π per cycle; at ShakeSpeed 2 and a 0.02 s frame it gains
                // about 0.25 radians.
                _phase += Time.deltaTime * ShakeSpeed * 2f * Mathf.PI;
                transform.localPosition = _restPosition + Vector3.up * (Mathf.Sin(_phase) * BobAmplitude);
                return;
            }

            _joltTimeLeft -= Time.deltaTime;
            if (_joltTimeLeft <= 0f)
            {
                IsShaking = false;
                transform.localPosition = _restPosition;
                return;
            }
            // The jolt radius fades linearly: with 0.15 s left, the offset stays within 0.1 × 0.15
            // / 0.3 = 0.05 units.
            transform.localPosition = _restPosition + Random.insideUnitSphere * (JoltAmplitude * _joltTimeLeft / JoltTime);
        }
    }
}
