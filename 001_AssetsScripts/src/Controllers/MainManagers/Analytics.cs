/*
 * Wraps one AnalyticsTracker, created with the object, and forwards screens and events to it
 * unchanged, with the event value defaulting to 0.
 */
using Stubs.Analytics;

namespace Assets.Scripts.Controllers.MainManagers
{
    /// <summary>
    /// Sends screens and events to the analytics service.
    /// </summary>
    public class Analytics
    {
        public AnalyticsTracker Tracker { get; private set; }

        public Analytics()
        {
            Tracker = new AnalyticsTracker();
        }

        public void LogScreen(string screenName)
        {
            Tracker.SendScreen(screenName);
        }

        public void LogEvent(string category, string action, string label, long value = 0)
        {
            Tracker.SendEvent(category, action, label, value);
        }
    }
}
