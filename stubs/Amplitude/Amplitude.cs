// Stand-in for the Amplitude analytics SDK: Amplitude.Instance logs each event and the user
// properties with their values, and keeps the events.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Amplitude
{
	static Amplitude instance;

	static Amplitude()
	{
		EngineHost.ResetEvent += () => instance = null;
	}

	public static Amplitude Instance => instance ??= new Amplitude();

	readonly List<string> events = new();

	public bool logging;

	/// <summary>Events logged, as "name {key=value, …}".</summary>
	public IReadOnlyList<string> Events => events;

	public void init(string apiKey)
	{
		Debug.Log("[Amplitude] init " + apiKey);
	}

	public void logEvent(string evt, IDictionary<string, object> properties)
	{
		var e = evt + " " + Format(properties);
		events.Add(e);
		Debug.Log("[Amplitude] event " + e);
	}

	public void setUserProperties(IDictionary<string, object> properties)
	{
		Debug.Log("[Amplitude] user properties " + Format(properties));
	}

	static string Format(IDictionary<string, object> properties) =>
		"{" + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)) + "}";
}
