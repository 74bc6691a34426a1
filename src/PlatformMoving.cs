/*
 * Moves a rigidbody platform along the Path points after InitDelay. Each leg is eased with
 * EaseCurve over distance divided by MoveSpeed seconds, followed by an IdleDuration pause. At
 * either end the platform turns back. With PathRelativeToTransform the points are offset by the
 * start position. It does nothing outside play mode.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class PlatformMoving : MonoBehaviour {
	public AnimationCurve EaseCurve;
	public List<Vector3> Path;
	public float MoveSpeed = 0.5f;
	public float IdleDuration = 2;
	public bool Jojo = true;
	public bool PathRelativeToTransform = false;
	public float InitDelay = 0;

	private float age = 0;
	private int toIndex;
	private int fromIndex;
	private int direction = 1;
	private float animationTime = 0;
	/// <summary>
	/// The tiny starting duration ends the first leg at once: the platform snaps to Path[0] and the
	/// real first leg toward Path[1] is set up.
	/// </summary>
	private float animationDuration = 0.0001f;
	private float idleTime;
	private Vector3 offset;

	// Use this for initialization
	void Start () {
		age = 0;
		idleTime = IdleDuration;
		offset = new Vector3();
		if (PathRelativeToTransform) {
			offset = transform.position;
		}
	}

	void FixedUpdate() {
		if (!Application.isPlaying) {
			return;
		}
		age+=Time.deltaTime;
		if (age > InitDelay) {
			if(idleTime<IdleDuration){
				idleTime+=Time.fixedDeltaTime;
				return;
			}
			animationTime+=Time.fixedDeltaTime;
			float timeRatio = animationTime/animationDuration;
			
			if( timeRatio>=1) {
				rigidbody.MovePosition(offset+Path[toIndex]);
				fromIndex = toIndex;
				toIndex+=direction;
				// Turning back at the ends: with 3 points, stepping below 0 goes to index 1 going
				// forward, and stepping past 2 goes to index 1 going backward.
				if (toIndex<0) {
					toIndex = 1;
					direction = -direction;
				} else if(toIndex>=Path.Count) {
					toIndex = Path.Count-2;
					direction = -direction;
				}
				float dist = (Path[toIndex]-Path[fromIndex]).magnitude;
				// The lower clamp keeps a zero-length leg from making timeRatio divide by zero.
				animationDuration = Mathf.Clamp(dist/MoveSpeed,0.001f,99999);
				animationTime = 0;
				idleTime=0;
				return;
			}
			
			Vector3 lerpedPosition = Vector3.Lerp(Path[fromIndex],Path[toIndex],EaseCurve.Evaluate(timeRatio));
			rigidbody.MovePosition(offset+lerpedPosition);
		}

	}
}
