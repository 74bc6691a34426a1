/*
 * Deactivates this object at Start when the game runs on the chosen Platform.
 */
using UnityEngine;

public class DisableForPlatform : MonoBehaviour {

	public RuntimePlatform Platform;


	// Use this for initialization
	void Start() {
		if (Application.platform == Platform) {
			gameObject.SetActive(false);

		}
	}
}
