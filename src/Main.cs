/*
 * Keeps the first object carrying Main alive across scene loads and immediately destroys any later
 * object that carries it.
 */
using UnityEngine;

public class Main : MonoBehaviour {
	public static readonly bool IsPremium = false;
	public static readonly bool UseGiftiz = true;

	static Main instance;

	void Awake() {
		if (instance != null) {
			DestroyImmediate(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}
}
