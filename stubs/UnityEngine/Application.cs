// Stand-in for the engine's application, clock and log: scene loading, platform, quitting, time and Debug output.
using System;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		LinuxPlayer,
		IPhonePlayer,
		Android,
		WP8Player
	}

	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}

	public static class Application
	{
		internal static LogCallback logCallback;

		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		/// <summary>A desktop player unless the host sets another.</summary>
		public static RuntimePlatform platform { get; set; }
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get; internal set; }

		public static void LoadLevel(string name) { Engine.RequestLoad(name); }

		/// <summary>
		/// Returns nothing, where the engine's LoadLevelAsync returns an AsyncOperation to poll;
		/// both calls here request the same load.
		/// </summary>
		public static void LoadLevelAsync(string name) { Engine.RequestLoad(name); }

		/// <summary>
		/// Only logs the address; the engine would open it in a browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Engine.QuitRequested = true;
		}

		public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }
	}

	public static class Time
	{
		internal static float scaledDeltaTime;

		public static float deltaTime { get { return Engine.InFixedUpdate ? fixedDeltaTime : scaledDeltaTime; } }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
	}

	public static class Debug
	{
		public static void Log(object message) { Write(LogType.Log, message, ""); }

		public static void LogWarning(object message) { Write(LogType.Warning, message, ""); }

		public static void LogError(object message) { Write(LogType.Error, message, new System.Diagnostics.StackTrace(1, false).ToString()); }

		public static void LogException(Exception exception)
		{
			Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, Regex.Replace(exception.StackTrace ?? "", @"\n\s*at (System\.Reflection\.|System\.RuntimeMethodHandle\.|InvokeStub_).*", ""));
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f, bool depthTest = true) { }

		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f, bool depthTest = true) { }

		static void Write(LogType type, object message, string stackTrace)
		{
			string condition = message == null ? "Null" : message.ToString();
			// Output goes to standard error, prefixed by type except for plain Log entries, not to
			// the engine's player log.
			Console.Error.WriteLine((type == LogType.Log ? "" : type + ": ") + condition);
			Application.LogCallback callback = Application.logCallback;
			if (callback != null) {
				try {
					callback(condition, stackTrace, type);
				} catch (Exception e) {
					Console.Error.WriteLine("Exception in log callback: " + e);
				}
			}
		}
	}
}
