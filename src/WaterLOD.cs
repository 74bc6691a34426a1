/*
 * Measures the average frame rate and switches the required Water component to simple mode when it
 * falls below FPSLimit. The choice is saved, so later runs start in simple mode.
 */
using UnityEngine;

[RequireComponent(typeof(Water))]
public class WaterLOD : MonoBehaviour {

	const string Key = "useSimpleWater";
	public int FPSLimit = 55;
	public float Duration = 3f;
	float time = 0;
	int frames = 0;
	int initDelay = 0;

	// Use this for initialization
	void Start() {
		initDelay = 0;
		time = 0f;
		frames = 0;

		if (Dependencies.Get<Persistent>().HasKey(Key)) {
			UseSimple();
		}

	}

	void UseSimple() {
		GetComponent<Water>().m_WaterMode = Water.WaterMode.Simple;
		// Disabling this component stops Update, so measuring ends once the water is simple.
		enabled = false;
		Dependencies.Get<Persistent>().SetInt(Key, 1);
	}

	// Update is called once per frame
	void Update() {
		// Skips the first ten frames (counts 0 to 9) before sampling begins.
		if (initDelay++ < 10) {
			return;
		}

		time += Time.deltaTime;
		frames++;

		if (time > Duration) {
			// Average over the window; for example, 150 frames in a Duration of 3 gives 50, which
			// is below the default 55, so the water turns simple.
			int fps = Mathf.RoundToInt(frames / Duration);
			if (fps < FPSLimit) {
				UseSimple();
			}

			Debug.Log("AVG FPS: " + fps);
			time = 0f;
			frames = 0;
		}
	}
}
