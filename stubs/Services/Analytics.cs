// Stands in for the analytics SDK: keeps the events it is sent (name and parameters), sends nothing.
using System.Collections.Generic;

namespace Services
{
    public class AnalyticsEvent
    {
        public string Name;
        public Dictionary<string, string> Parameters;
    }

    public static class Analytics
    {
        public static readonly List<AnalyticsEvent> Events = new List<AnalyticsEvent>();

        public static void LogEvent(string name, Dictionary<string, string> parameters)
        {
            Events.Add(new AnalyticsEvent { Name = name, Parameters = parameters });
        }

        public static void Reset()
        {
            Events.Clear();
        }
    }
}
