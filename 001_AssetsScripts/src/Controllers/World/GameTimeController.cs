/*
 * Keeps an in-game calendar and clock. One day lasts _fullCycleTime seconds of cycle time;
 * ManualUpdate advances it frame by frame and AddRealTimeSeconds jumps it forward. Passing the end
 * of a cycle moves to the next day and calls UpdateDayData, which finds the month covering the
 * current day, takes its name and day and night temperatures, and may queue a rain event with the
 * weather manager. Hours, Minutes and CurrentTemp are recomputed on each tick from the fraction of
 * the cycle elapsed. Initialize must run before UpdateDayData, which reads the stored GameManager.
 */
using System;
using UnityEngine;


namespace Assets.Scripts.Controllers.World
{
    public class GameTimeController : MonoBehaviour
    {
        private Models.GameWorldData.MonthData _currentMonthData;
        private float _dayTemp;
        private float _nightTemp;
        private GameManager _gameManager;

        /// <summary>
        /// Length of one full day in cycle seconds; every clock and temperature value is derived as
        /// _currentCycleTime divided by this.
        /// </summary>
        private float _fullCycleTime = 1200f; //sec
        private float _currentCycleTime = 130f;//sec

        /// <summary>
        /// Zero-based day of the year, kept in the range 0 to _daysInYear - 1 by IncTime and
        /// AddRealTimeSeconds.
        /// </summary>
        private int _currentDay = 122;
        public int Hours { get; private set; }
        public int Minutes { get; private set; }
        public int MonthDay { get; private set; }
        public string MonthName { get; private set; }
        public int CurrentTemp { get; private set; }

        private int _daysInYear = 365;//default

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            // The year length comes from the world model and replaces the default of 365 before
            // any wrapping is done.
            _daysInYear = MainManagers.ModelsManager.ModelsData.GameWorldData.DaysInYear;


            MainManagers.ServerTimeManager.SetFirstLaunchTime();
        }

        public void ManualUpdate(float deltaTime)
        {
            IncTime(deltaTime);
        }

        /// <summary>
        /// Fraction of the current day elapsed, e.g. 600 of 1200 seconds gives 0.5;
        /// SkyTimeChangeController turns this into a sky hour.
        /// </summary>
        public float GetDayNightCycleSmoothPercent()
        {
            return _currentCycleTime/_fullCycleTime;
        }

 
        /// <summary>
        /// Only one cycle is subtracted per call, so the day advances at most once per tick.
        /// </summary>
        private void IncTime(float deltaTime)
        {
            _currentCycleTime += deltaTime;

            if (_currentCycleTime > _fullCycleTime)
            {
                _currentCycleTime -= _fullCycleTime;
                _currentDay++;
                // The day wraps to 0 at _daysInYear, as in AddRealTimeSeconds.
                if (_currentDay >= _daysInYear)
                {
                    _currentDay = 0;
                }

                UpdateDayData();
            }

            // Worked example: 130 of 1200 seconds gives 0.1083, so Hours = floor(2.6) = 2 and
            // Minutes = floor(156) - 120 = 36.
            var time = _currentCycleTime/_fullCycleTime;
            Hours = Mathf.FloorToInt(time*24f);
            Minutes = Mathf.FloorToInt(time*24f*60f) - Hours*60;
            UpdateCurrentTemp();
            
        }

        /// <summary>
        /// Month data is only applied when the world controller and month table exist; if no month
        /// covers the day, the previous month values stay.
        /// </summary>
        public void UpdateDayData()
        {
            if (_gameManager.LevelManager.WorldController != null &&
                MainManagers.ModelsManager.ModelsData.GameWorldData != null &&
                MainManagers.ModelsManager.ModelsData.GameWorldData.MonthsData != null)
            {
                foreach (var monthData in MainManagers.ModelsManager.ModelsData.GameWorldData.MonthsData)
                {
                    // Both StartDay and EndDay are inclusive, and every month whose range holds
                    // the day is applied in list order.
                    if (monthData.StartDay <= _currentDay &&
                        monthData.EndDay >= _currentDay)
                    {
                        _currentMonthData = monthData;
                        // One-based day within the month, e.g. StartDay 120 and day 122 give
                        // MonthDay 3.
                        MonthDay = _currentDay - _currentMonthData.StartDay + 1;
                        MonthName = monthData.Name;
                        _dayTemp = monthData.DayTemp;
                        _nightTemp = monthData.NightTemp;

                        // RainChance is read as a percentage from 0 to 100, and no rain is added
                        // while the world controller reports time-only mode.
                        if (UnityEngine.Random.Range(0f, 100f) < monthData.RainChance && !_gameManager.LevelManager.WorldController.IsOnlyTimeGameController())
                        {
                            var rain = new Wheather.NormalRainWeatherEvent();
                            // The integer Range calls exclude their upper bound, so these draw 30
                            // to 59, 120 to 239 and 30 to 59.
                            rain.Initialize(_gameManager,
                                UnityEngine.Random.Range(0.1f, 0.6f),
                                UnityEngine.Random.Range(30, 60),
                                UnityEngine.Random.Range(2*60, 4*60),
                                UnityEngine.Random.Range(30, 60)
                            );
                            _gameManager.LevelManager.WorldController.WeatherManager.AddWeatherEvent(rain);
                        }
                    }
                }
            }
        }

        private void UpdateCurrentTemp()
        {
            // The factor is 0 at mid-cycle and 1 at both ends, so the temperature equals _dayTemp
            // at 0.5 and _nightTemp at 0 or 1; at 0.25 it is halfway, and the int cast truncates.
            var tempFactor = Mathf.Abs((GetDayNightCycleSmoothPercent() - 0.5f)*2f);
            CurrentTemp = (int) Mathf.Lerp(_dayTemp, _nightTemp, tempFactor);
        }


        public float GetCurrentCycleTime()
        {
            return _currentCycleTime;
        }

        public int GetCurrentGameDay()
        {
            return _currentDay;
        }

        public void SetCurrentGameDay(int day)
        {
            _currentDay = day;
        }

        public void SetCurrentCycleTime(float time)
        {
            _currentCycleTime = time;
        }

        /// <summary>
        /// Converts elapsed seconds into fractional days, e.g. day 10 at 600 seconds plus 300 gives
        /// 10.75, so day 10 at 900 seconds; adding 1800 instead gives 12.0, so day 12 at 0.
        /// </summary>
        public void AddRealTimeSeconds(int seconds)
        {
          var newTime = _currentDay + (_currentCycleTime + seconds)/(_fullCycleTime);

            // The whole part, modulo the year length, becomes the day; the fractional part, scaled
            // back to seconds, becomes the cycle time.
            _currentDay = Mathf.FloorToInt(newTime)%_daysInYear;
            _currentCycleTime = (_fullCycleTime)*(newTime%1f);

            UpdateDayData();
        }

        public float GetFullCycleTime()
        {
            return _fullCycleTime;
        }

    }
}
