using System.Collections.Generic;

// Values handed from one screen or scene to the next while the game runs (not saved).
public static class SharedPreferences
{
	static Dictionary<string, object> msProperties = new Dictionary<string, object>();

	public static object getProperty(string key)
	{
		object value;
		msProperties.TryGetValue(key, out value);
		return value;
	}

	public static void setProperty(string key, object value)
	{
		msProperties[key] = value;
	}

	public static void removeProperty(string key)
	{
		msProperties.Remove(key);
	}
}
