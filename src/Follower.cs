/*
 * Each Update snaps this object to target's world position plus positionOffset and/or copies the
 * target's rotation, depending on the flags.
 */
using UnityEngine;

public class Follower : MonoBehaviour {

	public Transform target;

	public bool followPosition;
	public bool followRotation;
	public bool localRotation;
	public Vector3 positionOffset = new Vector3();

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (followPosition) {
			// The offset is added in world space, so it does not turn with the target.
			transform.position = target.position + positionOffset;

		}
		if (followRotation) {
			// localRotation copies the target's rotation relative to its own parent rather than
			// its world rotation.
			if (localRotation) {
				transform.localRotation = target.localRotation;
			} else {
				transform.rotation = target.rotation;
			}
		}
	}
}
