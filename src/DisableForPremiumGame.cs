using UnityEngine;

public class DisableForPremiumGame : MonoBehaviour {

	// Use this for initialization
	void Start() {
		if (Main.IsPremium) {
			gameObject.SetActive(false);

		}
	}
}
