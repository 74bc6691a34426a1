using UnityEngine;

public class LookDirection : MonoBehaviour {

	public Transform RotParent;


	Vector3 lastAim;

	// Use this for initialization
	void Start() {
	}
	
	// Update is called once per frame
	void Update() {
		Vector3 lookAt = RotParent.forward;
		if ((lookAt - lastAim).sqrMagnitude < 0.1f * 0.1f) {
			return;
		}
		lastAim = lookAt;

		if (RotParent.up.y > 0.2f) {
			lookAt.y = 0;
		}
		transform.LookAt(transform.position + lookAt, RotParent.up);
		Debug.DrawRay(transform.position, -transform.up);
	}
}
