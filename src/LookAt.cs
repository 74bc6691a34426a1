/*
 * Turns its object toward a target each frame, optionally the main camera, and can flip to face
 * away.
 */
using UnityEngine;

public class LookAt : MonoBehaviour {
	
	public bool UserMainCamera;
	public Transform Target;
	public bool Reverse = false;
	
	void Start ()
	{
		if(UserMainCamera)
			Target = Camera.main.transform;
	}

	void Update () {

		transform.LookAt(Target);
		if(Reverse)
			transform.forward = -transform.forward;
	}
}
