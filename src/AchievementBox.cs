/*
 * Holds scene references to title and description text, a progress transform and an achieved
 * marker.
 */
using UnityEngine;
using Achievements;

public class AchievementBox : MonoBehaviour {
	public TextMesh Title;
	public TextMesh Description;
	public Transform Progress;
	
	public Transform AchievedElement;

	public void Show(AchievementData data, bool achieved)
	{
		Title.text = data.Name;
		Description.text = data.Description;

		Vector3 scale = Progress.localScale;
		scale.x = achieved ? 1f : data.ProgressPercent;
		Progress.localScale = scale;

		AchievedElement.gameObject.SetActive(achieved);
	}
}
