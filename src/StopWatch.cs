/*
 * Counts unpaused time since the object woke; e.g. 75.9 seconds truncates to 75 and shows as 1:15,
 * while negative values show --:--.
 */
using UnityEngine;

public class StopWatch : MonoBehaviour {
	float time;
	bool paused;

	void Awake() {
		Dependencies.Set<StopWatch>(this);
	}

	void Update() {
		if (!paused) {
			time += Time.deltaTime;
		}
	}

	public void Pause() {
		paused = true;
	}

	public int TimeSinceStart {
		get { return (int)time; }
	}

	public string TimeFormatted {
		get { return FormatTime(TimeSinceStart); }
	}

	public static string FormatTime(float seconds) {
		if (seconds < 0) {
			return "--:--";
		}
		int s = (int)seconds;
		return (s / 60) + ":" + (s % 60).ToString("00");
	}
}
