using UnityEngine;

namespace Assets.Scripts.Controllers.World.Wheather
{
    /// <summary>
    /// A shower: the rain grows to its intensity over the fade-in, holds for the duration and
    /// dies away over the fade-out, with the rain sound looping meanwhile.
    /// </summary>
    public class NormalRainWeatherEvent
    {
        private const string RainSound = "rain_sounds";

        private GameManager _gameManager;
        private float _intensity;
        private float _fadeInTime;
        private float _duration;
        private float _fadeOutTime;
        private float _time;
        private bool _started;

        public float CurrentIntensity { get; private set; }
        public bool IsFinished { get; private set; }

        /// <summary>
        /// Intensity is a share of full rain; the times are in seconds.
        /// </summary>
        public void Initialize(GameManager gameManager, float intensity, int fadeInTime, int duration, int fadeOutTime)
        {
            _gameManager = gameManager;
            _intensity = intensity;
            _fadeInTime = fadeInTime;
            _duration = duration;
            _fadeOutTime = fadeOutTime;
        }

        public void ManualUpdate(float deltaTime)
        {
            if (!_started)
            {
                _started = true;
                _gameManager.SoundManager.PlayGameFx(RainSound, 0f, _intensity, true);
            }

            _time += deltaTime;
            if (_time < _fadeInTime)
            {
                CurrentIntensity = _intensity * _time / _fadeInTime;
            }
            else if (_time < _fadeInTime + _duration)
            {
                CurrentIntensity = _intensity;
            }
            else if (_time < _fadeInTime + _duration + _fadeOutTime)
            {
                CurrentIntensity = _intensity * (_fadeInTime + _duration + _fadeOutTime - _time) / _fadeOutTime;
            }
            else
            {
                CurrentIntensity = 0f;
                IsFinished = true;
                _gameManager.SoundManager.StopGameFx(RainSound, 0f);
            }
        }
    }
}
