/*
 * Opens a store or web page when the attached Button3D is pressed, choosing the address by runtime
 * platform.
 */
using UnityEngine;

[RequireComponent(typeof(Button3D))]
public class PremiumButton : MonoBehaviour, IButtonListener {

	void Start() {
		GetComponent<Button3D>().AddListener(this);
	}

	public void OnButton(Button3D button) {
		string url = "http://premium-game.example/?ref=game";
		// iPhone and Android get their store pages; every other platform keeps the web address.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			url = "http://itunes.apple.com/app/idYOUR_APP_ID";
		} else if (Application.platform == RuntimePlatform.Android) {
			url = "https://play.google.com/store/apps/details?id=YOUR_PACKAGE_ID";
		}

		// Logs a screen named after the platform before leaving the app.
		GoogleAnalytics.Instance.LogScreen("PremiumButton_" + Application.platform);

		Application.OpenURL(url);
	}
}
