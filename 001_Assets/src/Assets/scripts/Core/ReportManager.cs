/*
 * Sends an analytics event whose parameters come from alternating key and value arguments; an odd
 * trailing key is dropped, and a repeated key keeps its last value.
 */
using System.Collections.Generic;
using Services;

public static class ReportManager
{
    public static void reportEvent(string eventName, params string[] keysAndValues)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        for (int i = 0; i + 1 < keysAndValues.Length; i += 2)
            parameters[keysAndValues[i]] = keysAndValues[i + 1];
        Analytics.LogEvent(eventName, parameters);
    }
}
