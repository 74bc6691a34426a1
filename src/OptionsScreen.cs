/*
 * Options sub screen component with a button prefab field; its Start, Update and button callback
 * do nothing.
 */
using UnityEngine;


public class OptionsScreen : MonoBehaviour, IButtonListener {
	public GameObject ButtonPrefab;

	void Start() {

	}

	public void OnButton(Button3D button) {

	}

	void Update() {
	
	}
}
