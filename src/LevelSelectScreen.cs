/*
 * Builds the level select grid from LevelConfig and saved best times, or sends a player with no
 * completed levels straight into the first level. Each button shows its number, best time, medal
 * and lock state, and slides in. Presses come back through OnButton, which loads the chosen level
 * once.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelSelectScreen : MonoBehaviour, IButtonListener {

	public GameObject ButtonPrefab;

	List<Button3D> buttons = new List<Button3D>();

	bool acceptButtonInput;

	void Start() {
		acceptButtonInput = true;

		LevelConfig config = Dependencies.Get<LevelConfig>();
		int levelCnt = Dependencies.Get<LevelConfig>().NumLevels;
		Persistent persistent = Dependencies.Get<Persistent>();

		// New players skip the grid entirely, and no buttons are built.
		if (persistent.NumLevelsCompleted == 0) {
			LoadLevel(0);

		} else {

			float yPos = 1.1f;
			float xPos = 1.0f;
			float xStart = -2.9f;
			// Seven buttons per row, spaced 1.0 apart starting at x -2.9; rows step down by 1.1
			// from y 1.1.
			int maxHorizontal = 7;

			float x = xStart;
			float y = 1.1f;


			float scale = 0.87f;
			float delayFromTop = 0;
			// Slide-out delays run in reverse order: with 10 levels, button 0 waits 0.5 s and the
			// last button waits 0.05 s.
			float delayFromBottom = 0f + levelCnt * 0.05f;

			// A level is open only if the previous level has a positive time; the first level is
			// always open.
			bool timesOpen = true;
			for (int i = 0; i < levelCnt; i++) {
				LevelData data = Dependencies.Get<LevelConfig>().getLevelByIndex(i);

				GameObject obj = (GameObject) GameObject.Instantiate(ButtonPrefab);
				obj.transform.parent = transform;
				obj.transform.localPosition = new Vector3(x, y, -0.1f);
				obj.transform.localRotation = Quaternion.Euler(0, 0, 0);
				obj.transform.localScale = Vector3.one * scale;

				Button3D btn = obj.GetComponent<Button3D>();
				btn.Data = data;
				btn.ButtonText = "#" + (i + 1);

				float time = persistent.GetLevelTime(data.SceneName);
				TextMesh timeMesh = obj.transform.FindChild("Time").GetComponent<TextMesh>();
				timeMesh.text = StopWatch.FormatTime(time);


				btn.InputEnabled = timesOpen;
				if (timesOpen) {
					obj.transform.FindChild("BtnCover").gameObject.SetActive(false);
					btn.AddListener(this);

				}

				// Marks the first open level that has no recorded time as the current one.
				obj.transform.FindChild("Current").gameObject.SetActive(timesOpen && time < 0f);

				timesOpen = time > 0f;

				GameObject medalMesh = obj.transform.FindChild("Medal").gameObject;
				if (time > 0f) {
					LevelData.Medal medal = data.GetMedal(time);
					if (medal == LevelData.Medal.Bronze) {
						medalMesh.renderer.material.color = config.BronzeColor;
					} else if (medal == LevelData.Medal.Silver) {
						medalMesh.renderer.material.color = config.SilverColor;
					} else if (medal == LevelData.Medal.Gold) {
						medalMesh.renderer.material.color = config.GoldColor;
					}

					if (medal != LevelData.Medal.None) {
						medalMesh.GetComponent<TextMesh>().text = LevelData.FormatMedal(medal, true);
					} else {
						medalMesh.SetActive(false);
					}

				} else {
					medalMesh.SetActive(false);
				}

				SlideInOut anim = obj.GetComponent<SlideInOut>();
				// Buttons slide in from x 5 to their slot, 0.05 s apart after an initial 0.3 s.
				anim.Delay =  0.3f + i * 0.05f;
				anim.DelayOut = delayFromBottom - i * 0.05f;
				anim.From = 5f;
				anim.To = obj.transform.localPosition.x;
				anim.StartAnim(Anim.InOut.In);

				buttons.Add(btn);

				x += xPos;
				// After every seventh button the column resets; for example, button index 7 starts
				// row two at y 0.
				if ((i+1) % maxHorizontal == 0) {
					x = xStart;
					y -= yPos;
				}
			}
		}
	}

	public void OnButton(Button3D button) {
		if (!acceptButtonInput)
			return;
		// Ignores buttons whose Data is not LevelData, and ignores all further presses after the
		// first load.
		if (button.Data is LevelData) {
			LevelData data = (LevelData) button.Data;
			LoadLevel(data.LevelIndex);

			acceptButtonInput = false;
		}
	}

	void LoadLevel(int index) {
		Dependencies.Get<LevelConfig>().LoadLevel(index);
	}

}
