/*
 * Fills the level-complete screen from LevelConfig and Persistent. It shows the medal for the last
 * run in its color, the run time, either a record notice or the best time, and the three medal
 * times, and it hides Next on the last level. Only the first button press counts. It plays every
 * child Anim out and, once all report Done, Close resets the time scale and loads the next level,
 * restarts or goes to the menu.
 */
using UnityEngine;

public class LvlComplete : MonoBehaviour, IButtonListener {

	public Button3D NextBtn;
	public Button3D RestartBtn;
	public Button3D MenuBtn;
	public TextMesh TimeLbl;
	public TextMesh BestTimeLbl;
	public TextMesh MedalLbl;
	public TextMesh GoldTime;
	public TextMesh SilverTime;
	public TextMesh BronzeTime;

	private Button3D activeButton;
	private LevelConfig lvlConf;

	// Use this for initialization
	void Start () {
		lvlConf = Dependencies.Get<LevelConfig>();
		Persistent persistent = Dependencies.Get<Persistent>();

		// E.g. with 5 levels, index 4 is the last, since 4+1 >= 5, so Next is hidden.
		if (lvlConf.CurrentLevel.LevelIndex+1 >= lvlConf.NumLevels) {
			NextBtn.gameObject.SetActive(false);
		}

		NextBtn.AddListener(this);
		RestartBtn.AddListener(this);
		MenuBtn.AddListener(this);

		// The medal is chosen from the time Game stored when the level was finished.
		LevelData.Medal medal = lvlConf.CurrentLevel.GetMedal(persistent.LastLevelTime);
		MedalLbl.text = LevelData.FormatMedal (medal, false);
		if (medal == LevelData.Medal.Bronze) {
			MedalLbl.renderer.material.color = lvlConf.BronzeColor;
		} else if (medal == LevelData.Medal.Silver) {
			MedalLbl.renderer.material.color = lvlConf.SilverColor;
		} else if (medal == LevelData.Medal.Gold) {
			MedalLbl.renderer.material.color = lvlConf.GoldColor;
		}

		TimeLbl.text = "Time: " + StopWatch.FormatTime (persistent.LastLevelTime);

		float levelTime = persistent.GetLevelTime (lvlConf.CurrentLevel.SceneName);
		if (persistent.IsRecord(lvlConf.CurrentLevel.SceneName,persistent.LastLevelTime)) {
			BestTimeLbl.text = "New Record!";
		} else {
			BestTimeLbl.text = "(Best: " + StopWatch.FormatTime (levelTime) + ")";
		}

		GoldTime.text = StopWatch.FormatTime (lvlConf.CurrentLevel.GoldTime);
		SilverTime.text = StopWatch.FormatTime (lvlConf.CurrentLevel.SilverTime);
		BronzeTime.text = StopWatch.FormatTime (lvlConf.CurrentLevel.BronzeTime);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnButton(Button3D button) {
		// Later presses are ignored while the exit animation plays.
		if (activeButton != null) return;
		activeButton = button;

		Anim[] anims = transform.GetComponentsInChildren<Anim>();
		int numDone = 0;
		int numWaitingFor = 0;
		foreach (Anim anim in anims) {
			// Each handler shares the captured counters; Close runs when the number of finished
			// anims equals the number started.
			anim.Done += () => {
				numDone++;
				if(numDone == numWaitingFor) {
					Close();
				}
			};
			numWaitingFor++;
			anim.StartAnim(Anim.InOut.Out);
		}

		// With no child anims nothing would raise Done, so it closes at once.
		if (numWaitingFor == 0) {
			Close ();
		}
	}

	public void Close() {
		// The loaded scene starts at normal speed.
		Time.timeScale = 1;
		if (activeButton == NextBtn) {
			lvlConf.LoadLevel(lvlConf.CurrentLevel.LevelIndex+1);
		} else if (activeButton == RestartBtn) {
			lvlConf.RestartLevel();
		} else if (activeButton == MenuBtn) {
			lvlConf.LoadMenu();
		}
	}

}
