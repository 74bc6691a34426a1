/*
 * Starts Unity Analytics on Awake and offers static helpers that send screen, achievement and
 * level-progress custom events as name-value dictionaries.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Cloud.Analytics;

public class UnityTracking : MonoBehaviour {
	void Awake() {
		UnityAnalytics.StartSDK("YOUR_UNITY_ANALYTICS_PROJECT_ID");
	}

	public static void LogAchievement(string name, int timesAchieved) {
		string id = "achievement";
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("name", name);
		dict.Add("timesAchieved", timesAchieved);
		UnityAnalytics.CustomEvent(id, dict);
	}

	public static void LogScreen(string screen) {
		string id = "screen";
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("screen", screen);
		UnityAnalytics.CustomEvent(id, dict);
	}

	/// <summary>
	/// Sends each levelId and type pair only once. A saved key made of levelId followed by type
	/// marks the pair as sent, and that key is written after the event goes out.
	/// </summary>
	public static void LogLevelProgressOnce(string levelId, string type) {
		if (Dependencies.Get<Persistent>().HasKey(levelId + type)) {
			return;
		}

		string id = "level";
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("level", levelId);
		dict.Add("type", type);
		UnityAnalytics.CustomEvent(id, dict);

		Dependencies.Get<Persistent>().SetInt(levelId + type, 1);
	}
}
