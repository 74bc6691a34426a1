// Stand-in for the Google Analytics client: each screen and event hit is written to the log instead of being sent.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalytics
{
	public enum ScreenID
	{
		LevelStart,
		MainMenu
	}

	static GoogleAnalytics instance;
	readonly HashSet<string> sentOnce = new HashSet<string>();

	static GoogleAnalytics() { Engine.Resetting += () => instance = null; }

	public static GoogleAnalytics Instance {
		get {
			if (instance == null) {
				instance = new GoogleAnalytics();
			}
			return instance;
		}
	}

	public void LogScreen(ScreenID id) { LogScreen(id.ToString()); }

	public void LogScreen(ScreenID id, int value) { LogScreen(id + "_" + value); }

	public void LogScreen(string name) { Debug.Log("GoogleAnalytics screen: " + name); }

	public void LogScreenOnce(string name)
	{
		if (sentOnce.Add(name)) {
			LogScreen(name);
		}
	}

	public void LogEvent(string category, string action, string label)
	{
		Debug.Log("GoogleAnalytics event: " + category + ", " + action + ", " + label);
	}
}
