/*
 * Keeps a clock taken from the web and measures how long it has been since the first and the last
 * launch. GetServerTimeAsync sends a GET request and reads the HTTP Date response header into
 * CurrentServerTime. SetFirstLaunchTime and the two span getters all read CurrentServerTime, so
 * the response must have arrived before they give useful results. Launch times are stored as
 * strings in PlayerPrefs and parsed back when needed. The span since first launch is cached after
 * the first successful calculation, so later changes to CurrentServerTime do not affect it.
 */
#region

using System;
using System.Globalization;
using System.Linq;
using RestSharp;
using UnityEngine;

#endregion

namespace Assets.Scripts.Controllers.MainManagers
{
    public class ServerTimeManager
    {
        /// <summary>
        /// Null until a response with a readable Date header has been parsed.
        /// </summary>
        public static DateTime? CurrentServerTime { get; set; }
        public static DateTime? FirstLaunchTime { get; set; }

        public static RestClient Client { get; set; }

        /// <summary>
        /// Once set, GetTimeSpanFromFirstLaunch returns this value without recalculating it.
        /// </summary>
        private static TimeSpan? _timeSpanFromFirstLaunch;

        /// <summary>
        /// The PlayerPrefs key that GetLastLaunchTime reads.
        /// </summary>
        private static string LAST_LAUNCH_TIME = "LastLaunchTime";

        static ServerTimeManager()
        {
            // The request carries no resource path, so each GET goes to the root of this host.
            Client = new RestClient("http://www.google.com/");
            // RestSharp's Timeout is in milliseconds, so a request is given up after 5 seconds.
            Client.Timeout = 5000;
        }

        public static void SetFirstLaunchTime()
        {
            // The value is written only once, and later calls keep the first stored time. Call
            // this after CurrentServerTime is set: a null nullable formats as an empty string,
            // which GetFirstLaunchTime cannot parse.
            if (!PlayerPrefs.HasKey("FirstLaunchTime"))
            {
                Debug.Log("SET FIRST LAUNCH TIME - " + CurrentServerTime);

                // The time is written in the current culture's default format, and
                // GetFirstLaunchTime parses it back with the current culture.
                PlayerPrefs.SetString("FirstLaunchTime", CurrentServerTime.ToString());
                PlayerPrefs.Save();
            }
        }

        public static TimeSpan? GetTimeSpanFromFirstLaunch()
        {
            if (_timeSpanFromFirstLaunch == null)
            {
                var firstLaunchDate = GetFirstLaunchTime();
                if (firstLaunchDate != null && CurrentServerTime != null)
                {
                    // For example, a server time of 10 Jan 12:00 minus a first launch of 8 Jan
                    // 06:00 gives 2 days 6 hours.
                    _timeSpanFromFirstLaunch = CurrentServerTime - firstLaunchDate;
                    Debug.Log(_timeSpanFromFirstLaunch);
                    return _timeSpanFromFirstLaunch;
                }
                else
                {
                    // Nothing is cached on this path, so a later call tries again once the server
                    // time or the stored value is available.
                    return null;
                }
            }
            return _timeSpanFromFirstLaunch;
        }

        /// <summary>
        /// Returns at once. CurrentServerTime is set later inside the callback, or stays as it was
        /// if the response has no usable Date header.
        /// </summary>
        public static void GetServerTimeAsync()
        {
            // Create a simple non-parameterized GET request
            var request = new RestRequest(Method.GET);

            Client.ExecuteAsync(request, response =>
            {
                DateTime serverTime = new DateTime();
                // get Date header
                Parameter dateParam = response.Headers.FirstOrDefault(x => x.Name == "Date");
                // A timed-out or failed request normally has no Date header, so CurrentServerTime
                // keeps its earlier value.
                if (dateParam == null || dateParam.Value == null)
                    return;
                // Quote characters are removed before parsing. The header's English day and month
                // names are read whatever the device's culture, and a date that does not parse is
                // left unset.
                if (!DateTime.TryParse(dateParam.Value.ToString().Replace("\"", string.Empty), CultureInfo.InvariantCulture, DateTimeStyles.None, out serverTime))
                    return;

                CurrentServerTime = serverTime;
                Debug.Log("GOT Google TIME");
            });
        }

        /// <summary>
        /// Returns null when either time is null, because subtracting nullables gives null.
        /// </summary>
        public static TimeSpan? GetTimeSpanFromLastLaunch()
        {
            var lastLaunchTime = GetLastLaunchTime();

            return CurrentServerTime - lastLaunchTime;
        }

        private static DateTime? GetFirstLaunchTime()
        {
            if (PlayerPrefs.HasKey("FirstLaunchTime"))
            {
                var firstLaunchDateInString = PlayerPrefs.GetString("FirstLaunchTime");
                DateTime firstLaunchDate;
                // Parsed with the current culture, which matches how SetFirstLaunchTime wrote the
                // value.
                if (DateTime.TryParse(firstLaunchDateInString, out firstLaunchDate))
                    return firstLaunchDate;

                return null;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns null when the key is absent or holds an empty or unreadable string.
        /// </summary>
        private static DateTime? GetLastLaunchTime()
        {
            if (PlayerPrefs.HasKey(LAST_LAUNCH_TIME))
            {
                string lastLaunchDateInString = PlayerPrefs.GetString(LAST_LAUNCH_TIME);

                if (!string.IsNullOrEmpty(lastLaunchDateInString))
                {
                    DateTime lastLaunchDate;
                    if (DateTime.TryParse(lastLaunchDateInString, out lastLaunchDate))
                        return lastLaunchDate;

                    return null;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }
    }
}
