/*
 * Tracks the rigidbodies inside this trigger and, each physics step, pushes those already facing
 * roughly our way further into line with our forward. A body is found by walking up from the
 * collider's transform, listed once on enter and dropped on exit.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Collider))]
public class AlignField : MonoBehaviour {
	public float AlignStrength = 5;
	public float Threshold = 0.5f;

	private List<Rigidbody> affectedBodies = new List<Rigidbody>();

	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Returns the rigidbody on the collider's transform or on the nearest ancestor that has one,
	/// or null if none is found up to the root.
	/// </summary>
	private Rigidbody FindBody(Collider other) {
		Transform trans = other.transform;
		Rigidbody body = trans.rigidbody;
		
		while (body == null) {
			trans = trans.parent;
			if (trans == null) {
				break;
			}
			
			body = trans.rigidbody;
		}
		return body;
	}

	void OnTriggerEnter(Collider other) {
		Rigidbody hitBody = FindBody (other);
		if (hitBody == null) {
			return;
		}
		if (!affectedBodies.Contains (hitBody)) {
			affectedBodies.Add (hitBody);
		}
	}

	void OnTriggerExit(Collider other) {
		Rigidbody hitBody = FindBody (other);
		if (hitBody == null) {
			return;
		}
		if (affectedBodies.Contains (hitBody)) {
			affectedBodies.Remove (hitBody);
		}
	}

	void FixedUpdate() {
		Vector3 myFwd = transform.forward;
		
		foreach (Rigidbody body in affectedBodies) {
			Vector3 bodyFwd = body.transform.forward;
			// A dot product below Threshold means the directions are too far apart; with 0.5 that
			// is more than 60 degrees, and such bodies get no push.
			if(Vector3.Dot(myFwd,bodyFwd)<Threshold) {
				continue;
			}

			// The force is applied 3 units ahead of the body along its own forward, so it both
			// pushes the body and turns its front toward our forward.
			body.AddForceAtPosition(myFwd*AlignStrength,body.position+bodyFwd*3);
		}
	}
}
