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
	}
}
