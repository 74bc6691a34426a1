/*
 * Shared base for the xUnit test classes: helpers start the game through the host, advance frames,
 * click buttons by their shown text and look up active components, so each test reads as player
 * actions followed by assertions. Tests run one at a time because the engine, the console error
 * stream and the preference path are static state that each test replaces.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test gets its own PlayerPrefs file, a clean engine and the log written to it.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
	readonly StringWriter log = new StringWriter();
	readonly TextWriter stderr = Console.Error;

	protected GameTest()
	{
		// Whatever goes to standard error lands in the log that tests search, for example for an
		// ad or analytics line; Dispose puts the previous writer back.
		Console.SetError(log);
		Engine.Reset();
		PlayerPrefs.FilePath = PrefsFile;
		Application.platform = RuntimePlatform.Android;
		AudioSettings.SfxEnabled = AudioSettings.MusicEnabled = true;
	}

	public void Dispose()
	{
		Console.SetError(stderr);
		File.Delete(PrefsFile);
	}

	protected string Log { get { return log.ToString(); } }

	protected void StartGame() { Host.Start(PrefsFile); }

	/// <summary>Starts the game, saves these times for the first levels, and starts it again.</summary>
	protected void StartWithTimes(params float[] times)
	{
		StartGame();
		Persistent persistent = Dependencies.Get<Persistent>();
		for (int i = 0; i < times.Length; i++) {
			persistent.SetLevelTime(times[i], Dependencies.Get<LevelConfig>().Levels[i].SceneName);
		}
		persistent.Save();
		// Starting again makes the game begin from the saved file rather than from the state just
		// set in memory.
		StartGame();
	}

	protected static void EnterLevel(int index)
	{
		Dependencies.Get<LevelConfig>().LoadLevel(index);
		Frames(4);
	}

	protected static void Frames(int n) { Host.Frames(n); }

	protected static void Click(string text) { Assert.True(Host.Click(text), "no active button shows " + text); }

	protected static T Find<T>() where T : Component { return Engine.ActiveComponents<T>().FirstOrDefault(); }

	protected static GameObject Named(string name)
	{
		return Engine.ActiveComponents<Transform>().First(t => t.name == name).gameObject;
	}

	protected static string[] Texts() { return Host.Texts().ToArray(); }
}
