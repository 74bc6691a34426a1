/*
 * Registers itself in Dependencies. Start respawns the player at StartPos and logs the level
 * start. Update then polls Goal, and the first time it reports triggered, LevelComplete runs. That
 * coroutine turns off input, brakes fully, pauses the stopwatch, stores the time and saves it if
 * it is a record, and logs completion. After one second it opens the completion screen.
 */
using UnityEngine;
using System.Collections;

public class Game : MonoBehaviour {
	public Transform StartPos;
	public Trigger Goal;
	private bool levelComplete;

	/// <summary>
	/// Registered in Awake so other components can fetch it in their Start.
	/// </summary>
	void Awake() {
		Dependencies.Set<Game>(this);	
	}

	// Use this for initialization
	void Start () {
		Dependencies.Get<Player>().reSpawnAt(StartPos);

		Dependencies.Get<Achievements.AchievementsManager>().OnLevelStart ();

		int levelIndex = Dependencies.Get<LevelConfig>().CurrentLevel.LevelIndex;

        UnityTracking.LogScreen("LevelStart"+levelIndex);
        UnityTracking.LogLevelProgressOnce("Level_"+levelIndex,"Started");

		GoogleAnalytics.Instance.LogScreen(GoogleAnalytics.ScreenID.LevelStart,levelIndex);
		GoogleAnalytics.Instance.LogScreenOnce("Once_level_"+levelIndex+"_start");
	}
	
	// Update is called once per frame
	void Update () {

		// levelComplete makes sure the coroutine starts only once while Goal stays triggered.
		if (Goal.Triggered && !levelComplete) {
			levelComplete = true;
			StartCoroutine(LevelComplete());
		}
	}

	public bool IsLevelComplete {
		get { return levelComplete; }
	}

	IEnumerator LevelComplete() {
        Debug.Log("Level Complete!");
		Dependencies.Get<InputHandler>().InputEnabled = false;
		Dependencies.Get<InputHandler>().FullBrake = true;

		Dependencies.Get<HUD>().ShowFlipPlayer(false);

		LevelConfig lvlConf = Dependencies.Get<LevelConfig>();
		Dependencies.Get<StopWatch>().Pause();
		float time = Dependencies.Get<StopWatch>().TimeSinceStart;
		// LastLevelTime is stored even when it is not a record, because the completion screen
		// shows it.
		Dependencies.Get<Persistent>().LastLevelTime = time;
		if (Dependencies.Get<Persistent>().IsRecord (lvlConf.CurrentLevel.SceneName, time)) {
			Dependencies.Get<Persistent>().SetLevelTime(time,lvlConf.CurrentLevel.SceneName);
			Dependencies.Get<Persistent>().Save();
		}

        int levelIndex = Dependencies.Get<LevelConfig>().CurrentLevel.LevelIndex;

        UnityTracking.LogScreen("LevelComplete"+levelIndex);
        UnityTracking.LogLevelProgressOnce("Level_"+levelIndex,"Completed");

		GoogleAnalytics.Instance.LogScreenOnce("Once_level_"+levelIndex+"_completed");


		yield return new WaitForSeconds(1);

		// The Giftiz mission is reported only for level index 4, and only when enabled.
		if (Main.UseGiftiz && lvlConf.CurrentLevel.LevelIndex == 4) {
			GiftizBinding.missionComplete();
			Debug.Log("GiftizBinding.missionComplete() called!");
		}

		Dependencies.Get<AudioPlayer>().Play(AudioPlayer.ID.LevelComplete);
		Dependencies.Get<HUD>().OpenLvlComplete();


		Dependencies.Get<Achievements.AchievementsManager>().OnLevelComplete ();

	}

}
