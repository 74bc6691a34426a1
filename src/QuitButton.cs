/*
 * Quits the application when the attached Button3D is pressed, after logging the quit to both
 * analytics services.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Button3D))]
public class QuitButton : MonoBehaviour, IButtonListener {

	bool clicked;

	void Start() {
		GetComponent<Button3D>().AddListener(this);
	}

	public void OnButton(Button3D button) {
		// Only the first press starts the quit coroutine.
		if (clicked) return;
		clicked = true;
		StartCoroutine(Quit());
	}

	IEnumerator Quit() {
		GoogleAnalytics.Instance.LogScreen("QuitButton");
		UnityTracking.LogScreen("QuitGame");
		// Waits two frames after the analytics calls before quitting.
		yield return null; yield return null;
		Debug.Log("App quit");
		Application.Quit();
	}
}
