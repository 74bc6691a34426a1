/*
 * Fills the achievement screen with one instantiated box per configured achievement, laid out in
 * rows of four, and has each box show whether that achievement was gained at least once.
 */
using System.Collections.Generic;
using Achievements;
using UnityEngine;

public class AchievementScreen : MonoBehaviour {

	public GameObject BoxPrefab;

	void Start() {
		List<AchievementData> achievements = Dependencies.Get<AchievementsManager>().AchievementConf;

		float xPos = 1.9f;
		float yPos = 0.75f;
		float xStart = -2.85f;
		int maxHorizontal = 4;

		float x = xStart;
		float y = 1.1f;

		for (int i = 0; i < achievements.Count; i++) {
			AchievementData data = achievements[i];

			GameObject obj = (GameObject) GameObject.Instantiate(BoxPrefab);
			obj.transform.parent = transform;
			obj.transform.localPosition = new Vector3(x, y, -0.1f);
			obj.transform.localRotation = Quaternion.Euler(0, 0, 0);

			obj.GetComponent<AchievementBox>().Show(data, data.TimesAchieved > 0);

			x += xPos;
			// After every fourth box, x returns to the left edge and y drops a row, e.g. boxes 0
			// to 3 sit at x -2.85, -0.95, 0.95 and 2.85, then box 4 starts at x -2.85, y 0.35.
			if ((i+1) % maxHorizontal == 0) {
				x = xStart;
				y -= yPos;
			}
		}
	}
}
