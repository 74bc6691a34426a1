/*
 * Deactivates this object at Start while the saved count of completed levels is zero.
 */
using UnityEngine;

public class DisableForNewPlayers : MonoBehaviour {

	void Start() {
		if (Dependencies.Get<Persistent>().NumLevelsCompleted == 0) {
			gameObject.SetActive(false);
		}
	}
}
