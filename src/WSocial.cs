/*
 * Registers itself with Dependencies and, on iPhone only, signs the local user into Game Center
 * with achievement banners turned on. A failed sign-in saves a socialFail flag, and while that key
 * exists, later launches skip authentication.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;

public class WSocial : MonoBehaviour {

	void Awake() {
		Dependencies.Set<WSocial>(this);
	}

	void Start() {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			if (!Dependencies.Get<Persistent>().HasKey("socialFail")) {

				GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);

				Social.localUser.Authenticate(onAuth);



			}
		}
	}

	void onAuth(bool success) {
		Debug.Log("Social Auth: " + success + ", " + Social.localUser.userName);
		if (!success) {
			Dependencies.Get<Persistent>().SetInt("socialFail", 1);
		}
	}
	

}
