// Stand-in for the Flurry analytics plugin: the session's events are recorded and written to the log
// when sent out; nothing leaves the machine.
using System.Collections.Generic;
using UnityEngine;

public static class FlurryController
{
	static readonly List<string> _events = new List<string>();

	internal static void Reset() { _events.Clear(); }

	public static void StartLogEvent() { _events.Clear(); }

	public static void LogEvent(string eventName) { _events.Add(eventName); }

	public static void LogEvent(string eventName, string key, string value) { _events.Add(eventName + " (" + key + ": " + value + ")"); }

	// Written as one line: each event with the times it was logged.
	public static void FinishLogEventAndSendOut()
	{
		Dictionary<string, int> counts = new Dictionary<string, int>();
		foreach (string e in _events) counts[e] = counts.TryGetValue(e, out int n) ? n + 1 : 1;
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, int> entry in counts) lines.Add(entry.Key + " x" + entry.Value);
		Debug.Log("Flurry: sent " + _events.Count + " events: " + string.Join("; ", lines));
		_events.Clear();
	}
}
