// Stand-in for the Google Analytics v4 plug-in: events are printed through Engine.Print. A
// stand-in, not the real service; nothing is sent anywhere.
using UnityEngine;

public class GoogleAnalyticsV4
{
	static GoogleAnalyticsV4 _instance;

	/// <summary>Always there (made on first use).</summary>
	public static GoogleAnalyticsV4 instance
	{
		get
		{
			if (_instance == null)
				_instance = new GoogleAnalyticsV4();
			return _instance;
		}
	}

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		Engine.Print("analytics: " + eventCategory + "/" + eventAction + "/" + eventLabel + "/" + value);
	}
}
