using UnityEngine;

namespace Assets.Scripts.Controllers.Explosive
{
    /// <summary>
    /// The explosion effect of a rocket: hidden until played at the point of impact.
    /// </summary>
    public class ExplosiveParticleController : MonoBehaviour
    {
        public ParticleSystem Particles;

        public void Init()
        {
            StopParticle();
        }

        public void PlayParticle()
        {
            gameObject.SetActive(true);
            Particles.Play();
        }

        public void StopParticle()
        {
            Particles.Stop();
            gameObject.SetActive(false);
        }
    }
}
