/*
 * A trigger collider that raises Trigger with its configured AchievementID the first time
 * something enters while a listener is attached. It then latches, so later entries do nothing even
 * though disabling alone does not stop trigger messages.
 */
using Achievements;
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class LocationAchievementBehaviour : MonoBehaviour
{
	public delegate void TriggerHandler (AchievementData.ID id);

	public event TriggerHandler Trigger;

	public AchievementData.ID AchievementID;

	private bool triggered;

	void Awake()
	{
		Dependencies.Set<LocationAchievementBehaviour>(this);
	}

	void OnTriggerEnter(Collider other)
	{
		if (triggered)
			return;
		
		if (Trigger != null)
		{
			Trigger(AchievementID);

			// Avoid multiple incremements
			triggered = true;
			enabled = false;
		}
	}
}
