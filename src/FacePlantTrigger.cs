/*
 * Registers itself in Dependencies. It raises Trigger once, when its forward points down and a
 * short ray along it hits a non-trigger collider in Mask, and then disables itself.
 */
using UnityEngine;

public class FacePlantTrigger : MonoBehaviour {
	public delegate void TriggerHandler();
	public event TriggerHandler Trigger;

	public LayerMask Mask;
	public float RayLength = 0.2f;

	private bool triggered;

	void Awake() {
		Dependencies.Set<FacePlantTrigger>(this);
	}

	
	// Update is called once per frame
	void Update () {
		if (triggered) {
			return;
		}

		// The ray is cast only while forward tips below -0.1 in y.
		if (transform.forward.y > -0.1f) {
			return;
		}

		RaycastHit hit;
		if (Physics.Raycast(transform.position,transform.forward,out hit, RayLength, Mask)) {
			if(!hit.collider.isTrigger && Trigger != null) {
				Trigger();
				enabled = false;
				triggered = true;
			}
		}
	}
}
