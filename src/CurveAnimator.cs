/*
 * Drives an object's local position, rotation and scale from per-axis animation curves sampled at
 * normalized time. Each Update samples the curves at currentTime divided by AnimationTime, writes
 * only the enabled channels, then advances the clock and either wraps it or clamps it at the end.
 * Position and rotation curves are offsets added to the pose captured in Start, while scale curves
 * set the scale outright.
 */
using System;
using UnityEngine;

public class CurveAnimator : MonoBehaviour {

	[Serializable]
	public class ValueGroup {
		public bool Animate;
		public AnimationCurve X = new AnimationCurve();
		public AnimationCurve Y = new AnimationCurve();
		public AnimationCurve Z = new AnimationCurve();

		public float AxisScale = 1f;
	}

	public float AnimationTime = 1f;
	public bool Loop = true;
	public ValueGroup Movement = new ValueGroup();
	public ValueGroup Rotation = new ValueGroup();
	public ValueGroup Scale = new ValueGroup();

	float currentTime;
	Vector3 startPosition;
	Vector3 startRotation;

	bool running = true;

	void Start () {
		startPosition = transform.localPosition;
		startRotation = transform.localRotation.eulerAngles;
	}

	void Update () {

		if (running) {
			// Normalized time, so curve keys are authored over 0 to 1 whatever AnimationTime is;
			// for example, currentTime 0.5 with AnimationTime 2 samples the curves at 0.25.
			float time = currentTime / AnimationTime;

			if (Movement.Animate) {
				Vector3 newPos = new Vector3();
				newPos.x = startPosition.x + Movement.X.Evaluate(time) * Movement.AxisScale;
				newPos.y = startPosition.y + Movement.Y.Evaluate(time) * Movement.AxisScale;
				newPos.z = startPosition.z + Movement.Z.Evaluate(time) * Movement.AxisScale;

				transform.localPosition = newPos;
			}

			if (Rotation.Animate) {
				Vector3 newRot = new Vector3();
				// A curve value of 1 with AxisScale 1 becomes 360 degrees, one full turn added to
				// the starting angle.
				newRot.x = startRotation.x + Rotation.X.Evaluate(time) * Rotation.AxisScale * 360f;
				newRot.y = startRotation.y + Rotation.Y.Evaluate(time) * Rotation.AxisScale * 360f;
				newRot.z = startRotation.z + Rotation.Z.Evaluate(time) * Rotation.AxisScale * 360f;

				Quaternion quat = new Quaternion();
				quat.eulerAngles = newRot;

				transform.localRotation = quat;
			}

			if (Scale.Animate) {
				Vector3 newScale = new Vector3();
				newScale.x = Scale.X.Evaluate(time) * Scale.AxisScale;
				newScale.y = Scale.Y.Evaluate(time) * Scale.AxisScale;
				newScale.z = Scale.Z.Evaluate(time) * Scale.AxisScale;
				
				transform.localScale = newScale;
			}

			currentTime += Time.deltaTime;
		}
			
		if (Loop) {
			// Wraps the clock; for example, AnimationTime 2 and currentTime 2.5 becomes 0.5.
			currentTime %= AnimationTime;
		} else if (currentTime > AnimationTime) {
			// The first overshoot keeps running true and clamps the clock, so the next frame
			// samples exactly time 1. That frame's increment then lands at AnimationTime plus
			// deltaTime, fails this test and stops all further updates.
			running = currentTime < AnimationTime + Time.deltaTime;
			currentTime = AnimationTime;
		}
	}
}
