// Stand-in for the analytics service the game reports screens and events to (the service is absent).
using System.Collections.Generic;

namespace Stubs.Analytics
{
    public class AnalyticsEvent
    {
        public string Category;
        public string Action;
        public string Label;
        public long Value;
    }

    /// <summary>Keeps what it is sent, in order.</summary>
    public class AnalyticsTracker
    {
        public readonly List<string> Screens = new List<string>();
        public readonly List<AnalyticsEvent> Events = new List<AnalyticsEvent>();

        public void SendScreen(string screenName)
        {
            Screens.Add(screenName);
        }

        public void SendEvent(string category, string action, string label, long value)
        {
            Events.Add(new AnalyticsEvent { Category = category, Action = action, Label = label, Value = value });
        }
    }
}
