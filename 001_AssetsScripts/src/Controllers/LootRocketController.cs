using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// A loot rocket: it flies to its landing point in FlightTime seconds, and its engine flame
    /// goes out on landing.
    /// </summary>
    public class LootRocketController : MonoBehaviour
    {
        public float FlightTime = 20f;
        public ParticleSystem EngineFlame;

        public bool Landed { get; private set; }

        public void MoveTo(Vector3 target)
        {
            Landed = false;
            EngineFlame.Play();
            transform.DOMove(target, FlightTime).SetEase(Ease.InOutQuad).OnComplete(() =>
            {
                Landed = true;
                EngineFlame.Stop();
            });
        }
    }
}
