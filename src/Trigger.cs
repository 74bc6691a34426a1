/*
 * Sets its public flag when anything enters the trigger; nothing here clears it.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class Trigger : MonoBehaviour {
	public bool Triggered;

	void OnTriggerEnter(Collider other) {
		Triggered = true;
	}
}
