/*
 * When an object tagged MatchingTag enters, reports the fail type to the achievements manager,
 * waits Delay seconds, then respawns the player at OverrideResetPosition or else the game's
 * StartPos. MatchMade blocks new entries during the wait, and a sibling FailCollider already
 * waiting also blocks this one.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Collider))]
public class FailCollider : MonoBehaviour {
	public Transform OverrideResetPosition;
	public FailType ColliderFailType;
	public enum FailType {
		Default,
		Water
	}

	public bool MatchMade;
	public string MatchingTag = "Player";
	public float Delay = 1;

	// Use this for initialization
	public void Start () {
		MatchMade = false;
	}

	/// <summary>
	/// Returning IEnumerator makes Unity run this handler as a coroutine, which allows the wait.
	/// </summary>
	IEnumerator OnTriggerEnter(Collider other) {

		if (MatchMade || other.gameObject.tag != MatchingTag) {
			yield break;
		}

		FailCollider[] others = GetComponents<FailCollider>();
		foreach (var otherFail in others) {
			if(otherFail.MatchMade) {
				yield break;
			}
		}

		Transform resetPos = null;
		if (OverrideResetPosition == null) {
			resetPos = Dependencies.Get<Game>().StartPos;
		} else {
			resetPos = OverrideResetPosition;
		}

		MatchMade = true;
		Dependencies.Get<Achievements.AchievementsManager>().OnFailCollider (ColliderFailType);
		yield return new WaitForSeconds(Delay);
		Dependencies.Get<Player>().reSpawnAt(resetPos);
		MatchMade = false;
	}


}
