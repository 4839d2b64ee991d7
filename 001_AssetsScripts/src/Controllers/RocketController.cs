/*
 * Flies a pooled rocket in a straight line, explodes it on its first collision and returns it to a
 * root transform for reuse. Init prepares it for a flight. Update moves it and counts down a
 * six-second lifetime. OnCollisionEnter hides the body, triggers the explosion and calls
 * BackToPool three seconds later. IsFree tells the pool's owner that the rocket can be taken
 * again, and Init must be called before each reuse.
 */
using System.Collections;
using Assets.Scripts.Models.Items.SpecialItems;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class RocketController : MonoBehaviour
    {
        public Explosive.ExplosiveParticleController ExplosiveParticleController;
        public GameObject RocketGameObject;
        public ParticleEmitter RocketSmokeParticlEmitter;
        public ItemRocket BaseItemRocket { get; set; }
        private Transform _rootTransform;
        private Transform _cachedTransform;

        private Vector3 _direction;
        private Vector3 _horSpeed;
        private const float _poolTimerInitValue = 6.0f;
        /// <summary>
        /// Counts down from the last reset in BackToPool. When it drops below zero the rocket goes
        /// back to the pool even if it never hit anything, and the countdown keeps running after a
        /// collision.
        /// </summary>
        private float _backToPoolTimer = _poolTimerInitValue;
        private GameManager _gameManager;

        private bool _initialized;
        private bool _stopped;

        public bool IsFree { get; private set; }

        public void SetRoot(Transform root)
        {
            _rootTransform = root;
        }

        public void Init(GameManager gameManager, float speed, Vector3 direction)
        {
            _gameManager = gameManager;
            // A reused rocket drops the particle stop of its last flight, which would free it again.
            StopAllCoroutines();

            RocketGameObject.SetActive(true);
            RocketSmokeParticlEmitter.emit = true;
            ExplosiveParticleController.Init();

            _direction = direction.normalized;
            // The velocity is the raw direction times speed, so its length scales the motion:
            // direction (2, 0, 0) at speed 10 moves 20 units per second. _direction holds the unit
            // vector.
            _horSpeed = direction;
            _horSpeed *= speed;
            _cachedTransform = transform;

            var body = GetComponent<Rigidbody>();
            // Each collision destroys the Rigidbody, so a reused rocket needs a new one. Gravity
            // stays off because Update sets the position directly.
            if (body == null)
            {
                body = gameObject.AddComponent<Rigidbody>();
            }
            body.useGravity = false;
            GetComponent<Collider>().enabled = true;

            UpdateRotation();

            IsFree = false;
            _stopped = false;
            _initialized = true;
        }

        private void Update()
        {
            if (_initialized == false || IsFree)
            {
                return;
            }

            float dt = Time.deltaTime;
            if (!_stopped)
            {
                var expectedPos = _cachedTransform.position;
                expectedPos += _horSpeed * dt;
                _cachedTransform.position = expectedPos;
                UpdateRotation();
            }
            _backToPoolTimer -= dt;
            if (_backToPoolTimer < 0)
            {
                BackToPool();
            }
        }

        private void UpdateRotation()
        {
            _cachedTransform.rotation = Quaternion.LookRotation(_horSpeed, new Vector3(0, _horSpeed.y, 0));
        }

        private void OnCollisionEnter(Collision collision)
        {

            // _stopped lets only the first collision after Init take effect. Removing the
            // Rigidbody and disabling the collider also stop any further contacts.
            if (!_stopped)
            {
                RocketSmokeParticlEmitter.ClearParticles();
                RocketSmokeParticlEmitter.emit = false;
                RocketGameObject.SetActive(false);
                Destroy(GetComponent<Rigidbody>());
                GetComponent<Collider>().enabled = false;
                _gameManager.SoundManager.PlayGameFxForced(BaseItemRocket.ExplosionSound);
                gameObject.GetComponent<Explosive.ExplosiveObject>().Explode(BaseItemRocket);
                _stopped = true;

                // The explosion effect is placed at the first contact point and turned to face
                // along that surface's normal.
                ExplosiveParticleController.transform.position = collision.contacts[0].point;
                ExplosiveParticleController.transform.up = collision.contacts[0].normal;
                ExplosiveParticleController.PlayParticle();
                StartCoroutine(StopParcticleEnumerator());
              
            }          
        }

        private IEnumerator StopParcticleEnumerator()
        {
            yield return new WaitForSeconds(3f);
            ExplosiveParticleController.StopParticle();
            BackToPool();
        }


        private void BackToPool()
        {
            _stopped = true;
            _backToPoolTimer = _poolTimerInitValue;
            RocketSmokeParticlEmitter.ClearParticles();
            RocketSmokeParticlEmitter.emit = false;
            IsFree = true; 
            _initialized = false;
            // If SetRoot was never called, the parent becomes null and the rocket sits at the
            // scene root. Its position is then reset to the world origin.
            _cachedTransform.parent = _rootTransform;
            _cachedTransform.position = Vector3.zero;
        }
    }
}
