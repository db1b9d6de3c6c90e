// Stand-in for the Google Analytics plugin: keeps every event sent to it.
using System.Collections.Generic;

public class AndroidGoogleAnalytics : PluginSingleton<AndroidGoogleAnalytics>
{
	private readonly List<(string Category, string Action, string Label)> m_sentEvents = new List<(string Category, string Action, string Label)>();

	// Every SendEvent call, in order (kept whether or not tracking was started: the callers see to that).
	public List<(string Category, string Action, string Label)> SentEvents { get { return m_sentEvents; } }

	// How many times StartTracking was called.
	public int StartTrackingCalls { get; private set; }

	public void StartTracking()
	{
		StartTrackingCalls++;
	}

	public void SendEvent(string category, string action, string label)
	{
		m_sentEvents.Add((category, action, label));
	}
}
