/*
 * Keeps DelayedBehaviour disabled from Start until Delay seconds of frame time have passed, then
 * enables it and removes this component.
 */
using UnityEngine;

public class DelayedEnable : MonoBehaviour {


	public MonoBehaviour DelayedBehaviour;
	public float Delay = 1.0f;

	float time = 0f;
	void Start() {
		DelayedBehaviour.enabled = false;
		time = 0f;
	}

	void Update() {
		time += Time.deltaTime;
		if (time >= Delay) {
			DelayedBehaviour.enabled = true;
			Destroy(this);
		}
	}
}
