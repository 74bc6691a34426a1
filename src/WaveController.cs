/*
 * Animates the _AnimationTime value on this renderer's material. It starts at WaveTextAnimRange.x,
 * adds waveTextAnimSpeed each frame and wraps back once past WaveTextAnimRange.y.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class WaveController : MonoBehaviour {
	public GameObject WaveText;

	public Vector2 WaveTextAnimRange;

	public float waveTextAnimSpeed = 1f;
	private float waveTextAnimTime;

	// Use this for initialization
	void Start () {
		waveTextAnimTime = WaveTextAnimRange.x;
		renderer.material.SetFloat ("_AnimationTime", waveTextAnimTime);
	}
	
	// Update is called once per frame
	void Update () {
		// The step is added per frame, not per second, so the speed follows the frame rate.
		waveTextAnimTime += waveTextAnimSpeed;
		if (waveTextAnimTime > WaveTextAnimRange.y) {
			waveTextAnimTime = WaveTextAnimRange.x;
		}
		renderer.material.SetFloat ("_AnimationTime", waveTextAnimTime);
	}
}
