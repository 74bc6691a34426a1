/*
 * Each frame, sets every spine bone's local yaw to the wheelchair's yaw rate times its speed times
 * 1.65 and keeps the bone's other angles. The bone at index 2 gets an extra 180 degrees.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterController : MonoBehaviour {
	public Rigidbody wheelchairBody;

	public List<Transform> spine;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 angularVelocity = wheelchairBody.angularVelocity;
		Vector3 linearVelocity = wheelchairBody.velocity;
		float speed = linearVelocity.magnitude;

		for (int i = 0; i < spine.Count; i++) {
			Vector3 eulerAngles = spine[i].localRotation.eulerAngles;
			eulerAngles.y = angularVelocity.y*speed*1.65f;
			if(i==2) {
				eulerAngles.y+=180;
			}
			Quaternion q = new Quaternion();
			q.eulerAngles = eulerAngles;
			spine[i].localRotation = q;
		}
	}
}
