/*
 * Runs queued rain events one at a time, in first-in, first-out order. ManualUpdate takes the next
 * event when none is running, updates it and drops it once it has finished. RainIntensity is 0
 * whenever no event is running.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Controllers.World.Wheather
{
    /// <summary>
    /// Runs the weather events one after another in the order they were added.
    /// </summary>
    public class WeatherManager
    {
        private readonly Queue<NormalRainWeatherEvent> _events = new Queue<NormalRainWeatherEvent>();

        public NormalRainWeatherEvent CurrentWeatherEvent { get; private set; }

        public float RainIntensity
        {
            get { return CurrentWeatherEvent != null ? CurrentWeatherEvent.CurrentIntensity : 0f; }
        }

        public void AddWeatherEvent(NormalRainWeatherEvent weatherEvent)
        {
            _events.Enqueue(weatherEvent);
        }

        public void ManualUpdate(float deltaTime)
        {
            if (CurrentWeatherEvent == null)
            {
                if (_events.Count == 0)
                {
                    return;
                }
                // A newly taken event is updated in the same call.
                CurrentWeatherEvent = _events.Dequeue();
            }

            CurrentWeatherEvent.ManualUpdate(deltaTime);
            if (CurrentWeatherEvent.IsFinished)
            {
                // The next event starts on the following update, so there is always at least one
                // update with no current event between two events.
                CurrentWeatherEvent = null;
            }
        }
    }
}
