/*
 * After InitDelay, turns the rigidbody 180 degrees about Z over RotationDuration seconds following
 * EaseCurve, holds for RotationIdleTime, and repeats from the angle reached.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class PlatformRotating : MonoBehaviour {
	public AnimationCurve EaseCurve;
	public float RotationDuration = 1;
	public float RotationIdleTime = 2;
	public float InitDelay = 0;

	private float age = 0;
	private int rotateCount = 0;
	private float animationTime = 0;
	private float rotateFrom;

	// Use this for initialization
	void Start () {
		age = 0;
	}

	void FixedUpdate() {
		age+=Time.fixedDeltaTime;
		if (age > InitDelay) {
			animationTime+=Time.fixedDeltaTime;
			float timeRatio = Mathf.Clamp01(animationTime/RotationDuration);

			float animatedRotation = EaseCurve.Evaluate(timeRatio)*180;
			rigidbody.MoveRotation(Quaternion.Euler(0,0,rotateFrom+animatedRotation));

			if(timeRatio==1) {
				// A negative time keeps timeRatio clamped to 0 for RotationIdleTime seconds,
				// holding still at the new start angle read back from the rotation.
				animationTime = -RotationIdleTime;
				rotateCount++;
				rotateFrom = rigidbody.transform.localRotation.eulerAngles.z;
			}
		}
	}
}
