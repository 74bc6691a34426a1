// Stand-ins for the engine's online services — analytics, ads, Game Center and social sign-in — which log and answer at once so that the game's code runs.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.Cloud.Analytics
{
	public static class UnityAnalytics
	{
		public static void StartSDK(string appId) { Debug.Log("UnityAnalytics started: " + appId); }

		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Debug.Log("UnityAnalytics event: " + customEventName + " {" + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)) + "}");
		}
	}
}

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static bool isShowing { get { return false; } }

		public static bool isReady() { return true; }

		public static void Show() { Debug.Log("Advertisement shown"); }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public static class GameCenterPlatform
	{
		public static void ShowDefaultAchievementCompletionBanner(bool value) { Debug.Log("GameCenter achievement banner: " + value); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public class LocalUser
	{
		public bool authenticated { get; private set; }
		public string userName { get; private set; }

		/// <summary>
		/// Sign-in here always succeeds, as Player, calling back before it returns, whereas the
		/// real platform signs in asynchronously and may report failure.
		/// </summary>
		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			userName = "Player";
			Debug.Log("Social: signed in as " + userName);
			callback(true);
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		static LocalUser user = new LocalUser();

		static Social() { Engine.Resetting += () => user = new LocalUser(); }

		public static LocalUser localUser { get { return user; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Debug.Log("Social progress: " + achievementID + " " + progress);
			callback(true);
		}
	}
}
