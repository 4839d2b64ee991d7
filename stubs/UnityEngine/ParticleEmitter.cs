// Stand-in for Unity's legacy UnityEngine.ParticleEmitter (the engine is not rebuilt).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Counts particles without drawing them: while emit is on, 50 are born a second, and each
    /// lives 3 seconds. ClearParticles removes the living ones.
    /// </summary>
    public class ParticleEmitter : Component
    {
        private const float Rate = 50f;
        private const float Energy = 3f;
        private bool _emit;
        private float _from;
        private float _until;

        public bool emit
        {
            get { return _emit; }
            set
            {
                if (value && !_emit)
                    _from = Time.time;
                if (!value && _emit)
                    _until = Time.time;
                _emit = value;
            }
        }

        public int particleCount
        {
            get
            {
                var end = _emit ? Time.time : _until;
                var start = Math.Max(_from, Time.time - Energy);
                return end > start ? (int)((end - start) * Rate) : 0;
            }
        }

        public void ClearParticles()
        {
            _from = Time.time;
        }
    }
}
