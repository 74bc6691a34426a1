/*
 * Runs the main menu. It registers itself with Dependencies, fills the stats texts from saved
 * level times and achievements, and builds an animated button column. Pressing a button swaps the
 * column for a Back button plus an instantiated sub screen. Back or Escape plays the sub screen's
 * Anim children out, and once the last one finishes, MakeMainMenu rebuilds the column.
 * acceptButtonInput blocks further presses between these swaps and lets only Back through.
 */
using System.Collections.Generic;
using Achievements;
using Holoville.HOTween;
using UnityEngine;

public class Menu : MonoBehaviour, IButtonListener {

	public GameObject ButtonPrefab;
	public Transform Parent;

	public TextMesh LevelsCompleted;
	public TextMesh MedalsAchieved;
	public TextMesh Achievements;
	public TextMesh WaveStats;

	public GameObject LevelSelectScreenPrefab;
	public GameObject AchievementScreenPrefab;
	public GameObject OptionsScreenPrefab;
	public GameObject AboutScreenPrefab;

	public List<GameObject> HideWhenSubScreen = new List<GameObject>();


	List<Button3D> buttons = new List<Button3D>();
	GameObject subScreen;
	/// <summary>
	/// True while a sub screen instance is open.
	/// </summary>
	public bool HasSubScreen { get { return subScreen != null; } }

	bool acceptButtonInput;

	public enum ButtonID {
		Play,
		Achievements,
		Options,
		Credits,
		Back,
	}

	void Awake() {
		Dependencies.Set<Menu>(this);
	}

	void Start() {
		float screenRatio = (float) Screen.width / (float) Screen.height;
		// Screens narrower than 3:2, such as 4:3 at 1.33, get a larger orthographic size so the
		// content fits.
		if (screenRatio < 1.5f) {
			Camera.main.orthographicSize += 0.2f;
		}


		SetupStats();
		MakeMainMenu();

		UnityTracking.LogScreen("MainMenu");
		GoogleAnalytics.Instance.LogScreen(GoogleAnalytics.ScreenID.MainMenu);
	}

	void Update() {
		// Escape closes only when a sub screen exists, because CloseSubScreen reads that screen's
		// children.
		if (Input.GetKeyDown(KeyCode.Escape) && subScreen != null) {
			CloseSubScreen();
		}
	}

	void SetupStats() {
		AchievementsManager achievementManager = Dependencies.Get<AchievementsManager>();
		Persistent persistent = Dependencies.Get<Persistent>();

		int levelCount = Dependencies.Get<LevelConfig>().NumLevels;
		int levelsCompleted = 0;
		// Three medals are possible per level.
		int medalCount = levelCount * 3;
		int medalsAchieved = 0;
		int achievementCompleted = 0;
		int achievementCount = achievementManager.AchievementConf.Count;

		List<LevelData> levels = Dependencies.Get<LevelConfig>().Levels;
		foreach (LevelData data in levels) {
			float time = persistent.GetLevelTime(data.SceneName);
			if (time > 0) {
				levelsCompleted++;
				// Adds the medal enum cast to int, so each level's enum value counts as the medals
				// earned toward the three-per-level total.
				medalsAchieved += (int) data.GetMedal(time);
			}
		}

		foreach (AchievementData data in achievementManager.AchievementConf) {
			// An achievement counts once, however many times it was earned.
			if (data.TimesAchieved > 0) {
				achievementCompleted++;
			}
		}


		LevelsCompleted.text = "Levels Completed: " + levelsCompleted + "/" + levelCount;
		MedalsAchieved.text = "Medals Achieved: " + medalsAchieved + "/" + medalCount;
		Achievements.text = "Achievements: " + achievementCompleted + "/" + achievementCount;

		// The same three stats on a single line for WaveStats.
		string ws = "Levels Completed: " + levelsCompleted + "/" + levelCount;
		ws += ",   Medals Achieved: " + medalsAchieved + "/" + medalCount;
		ws += ",   Achievements: " + achievementCompleted + "/" + achievementCount;
		WaveStats.text = ws;
	}

	public void MakeMainMenu() {
		acceptButtonInput = true;

		// Called both at Start and after a sub screen closes, so it first clears any sub screen
		// and restores the hidden objects.
		if (subScreen != null) { Destroy(subScreen); }
		foreach (GameObject o in HideWhenSubScreen) {
			o.SetActive(true);
		}

		DestroyButtons();

		float buttonColumnX = 0.85f;
		float screenRatio = (float) Screen.width / (float) Screen.height;
		// Wider screens move the column right to x 1.
		if (screenRatio > 1.4f) {
			buttonColumnX = 1f;

		}
		float y = 0.65f;
		float dy = -0.32f;
		float incDelay = 0.01f;

		float delayDelay = 0.1f;

		// Buttons land at y 0.49, 0.17 and -0.15 and appear 0.01, 0.11 and 0.21 s after creation.
		y += dy/2f;

		MakeButton("Play", new Vector2(buttonColumnX, y), incDelay, ButtonID.Play); y += dy; incDelay += delayDelay;
		MakeButton("Achievements", new Vector2(buttonColumnX, y), incDelay, ButtonID.Achievements); y += dy; incDelay += delayDelay;
		MakeButton("Credits", new Vector2(buttonColumnX, y), incDelay, ButtonID.Credits); y += dy; incDelay += delayDelay;
	}

	void CloseSubScreen() {
		Anim[] anims = subScreen.GetComponentsInChildren<Anim>();

		int numDone = 0;
		int numWaitingFor = 0;
		foreach (Anim a in anims) {
			// Every handler shares numDone and numWaitingFor through the closure. The menu is
			// rebuilt only when the last started animation reports done.
			a.Done += () => {
				numDone++;
				if (numDone == numWaitingFor) {
					MakeMainMenu();
				}
			};
			// Counted before StartAnim, so the total already includes each animation before it can
			// finish.
			numWaitingFor++;
			a.StartAnim(Anim.InOut.Out);
		}


		// With no animations nothing would ever call back, so the menu is rebuilt at once.
		if (numWaitingFor == 0) {
			MakeMainMenu();
		}

	}

	/// <summary>
	/// Takes the instance as a parameter, and callers assign the subScreen field first. It places
	/// the screen under Parent at z 1 and 0.4 scale, and hides the objects listed in
	/// HideWhenSubScreen.
	/// </summary>
	public void OpenSubScreen(GameObject subScreen) {
		foreach (GameObject o in HideWhenSubScreen) {
			o.SetActive(false);
		}
		subScreen.transform.parent = Parent;
		subScreen.transform.localPosition = new Vector3(0, 0, 1.0f);
		subScreen.transform.localRotation = Quaternion.Euler(0, 0, 0);
		subScreen.transform.localScale = Vector3.one * 0.4f;
	}

	void MakeBackBtn(float delay) {
		// Back sits centered near the bottom at 0.75 of the normal button size.
		MakeButton("Back", new Vector2(0f, -0.85f), delay, ButtonID.Back, 0.75f);
	}
	
	/// <summary>
	/// Each Make method below replaces the column with a Back button that slides in after 0.7 s,
	/// then opens one sub screen prefab.
	/// </summary>
	void MakeLevelSelect() {
		DestroyButtons();
		MakeBackBtn(0.7f);
		subScreen = (GameObject) GameObject.Instantiate(LevelSelectScreenPrefab);
		OpenSubScreen(subScreen);
	}

	void MakeAchievements() {
		DestroyButtons();
		MakeBackBtn(0.7f);
		subScreen = (GameObject) GameObject.Instantiate(AchievementScreenPrefab);
		OpenSubScreen(subScreen);
	}

	void MakeOptions() {
		DestroyButtons();
		MakeBackBtn(0.7f);
		subScreen = (GameObject) GameObject.Instantiate(OptionsScreenPrefab);
		OpenSubScreen(subScreen);
	}

	void MakeAbout() {
		DestroyButtons();
		MakeBackBtn(0.7f);
		subScreen = (GameObject) GameObject.Instantiate(AboutScreenPrefab);
		OpenSubScreen(subScreen);

		UnityTracking.LogScreen("About");
	}
	

	public void OnButton(Button3D button) {
		// Data was set to a ButtonID in MakeButton, so this cast relies on only this menu's
		// buttons reporting here.
		ButtonID id = (ButtonID) button.Data;
		// Back stays usable while input is locked, because opening a sub screen locks every other
		// button.
		if (!acceptButtonInput && id != ButtonID.Back) {
			return;
		}

		if (id == ButtonID.Play) {
			MakeLevelSelect();

		} else if (id == ButtonID.Achievements) {
			MakeAchievements();

		} else if (id == ButtonID.Options) {
			MakeOptions();

		} else if (id == ButtonID.Credits) {
			MakeAbout();

		} else if (id == ButtonID.Back) {
			// Slides the pressed Back button out at once; the rest of the column leaves when
			// MakeMainMenu calls DestroyButtons.
			DestroyButton(button, 0f);
			CloseSubScreen();
		}


		// Locks input after any press; MakeMainMenu unlocks it.
		acceptButtonInput = false;
	}

	Button3D MakeButton(string text, Vector2 pos, float delay, ButtonID id, float scaleMultip = 1f) {
		GameObject obj = (GameObject) GameObject.Instantiate(ButtonPrefab);
		obj.GetComponent<Button3D>().AddListener(this);
		obj.GetComponent<Button3D>().ButtonText = text;
		obj.GetComponent<Button3D>().Data = id;
		obj.transform.parent = Parent;
		obj.transform.localPosition = new Vector3(pos.x, pos.y, 2f);
		obj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
		// Base scale is 0.56; Back's 0.75 multiplier gives 0.42.
		obj.transform.localScale = new Vector3(0.56f * scaleMultip, 0.56f * scaleMultip, 0.56f * scaleMultip);

		TweenParms tp = new TweenParms();
		// HOTween.From starts the button 5 units to the right and tilted -30 degrees about x.
		// After the delay it eases the button into the pose just set over 0.33 s.
		tp.Prop("localPosition", obj.transform.localPosition + Vector3.right * 5f);
		tp.Prop("localRotation", Quaternion.Euler(new Vector3(-30f, 0f, 0f)));
		tp.Ease(EaseType.EaseOutCubic);
		tp.Delay(delay);
		HOTween.From(obj.transform, 0.33f, tp);

		buttons.Add(obj.GetComponent<Button3D>());
		return obj.GetComponent<Button3D>();
	}

	void DestroyButton(Button3D btn, float delay) {
		// Unity's null check also catches buttons whose objects were already destroyed.
		if (btn == null || btn.gameObject == null)
			return;
		// Unsubscribed first, so a button that is sliding away cannot trigger OnButton.
		btn.RemoveListener(this);
		TweenParms tp = new TweenParms();
		tp.Prop("localPosition", btn.transform.localPosition + Vector3.right * 5f);
		tp.Ease(EaseType.EaseInCubic);
		tp.Delay(delay);
		HOTween.To(btn.transform, 0.33f, tp);

		// Removed after one second, by which time the tween has ended; for the three-button column
		// that is at most 0.2 s of delay plus 0.33 s of movement.
		Destroy(btn.gameObject, 1f);
	}

	void DestroyButtons() {

		float delay = 0f;
		foreach (Button3D btn in buttons) {
			DestroyButton(btn, delay);
			// Staggers the exits 0.1 s apart in list order.
			delay += 0.1f;
		}
		// The list is cleared right away; DestroyButton destroys the objects themselves later.
		buttons.Clear();
	}
	
}
