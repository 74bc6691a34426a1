/*
 * Sways the object around its starting world position and turns it toward a point that drifts
 * around its original look target. Together these give a slow idle motion.
 */
using UnityEngine;

public class SmoothIdleAnim : MonoBehaviour {

	public float LookAtDistance = 10f;
	public float Strength = 0.25f;
	public float TimeScale = 0.25f;

	Vector3 orgPos;
	Vector3 orgLookAt;

	void Start() {
		orgPos = transform.position;
		orgLookAt = transform.position + transform.forward * LookAtDistance;
	}

	void Update() {
		float time = Time.time * TimeScale;

		// Each axis uses a different frequency (1, 1.1 and 0.8), so the path does not repeat
		// quickly. TimeScale 0.25 gives an x period of about 25 s, and Strength sets the amplitude
		// in world units.
		transform.position = orgPos + new Vector3(Mathf.Sin(time), Mathf.Sin(time * 1.1f), Mathf.Cos(time * 0.8f)) * Strength;

		Vector3 lookAt = orgLookAt + new Vector3(-Mathf.Sin(time), Mathf.Cos(time * 1.1f), -Mathf.Cos(time * 0.8f)) * Strength;

		transform.LookAt(lookAt);
	}
}
