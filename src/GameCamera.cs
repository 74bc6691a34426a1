/*
 * Each frame, places the camera PositionOffset.z along the follower's forward flattened to the
 * horizontal plane and PositionOffset.y above the follower. It lifts the camera to at least
 * KeepAboveDist above ground found in KeepAboveColliderMask, then aims at LookAt plus LookOffset.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour {
	public Transform Follower;
	public Transform LookAt;
	public Vector3 LookOffset;
	public Vector3 PositionOffset;

	public LayerMask KeepAboveColliderMask;
	public float KeepAboveDist = 2;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		Transform followerTrans = Follower.transform;

		// Relative Z to follower
		Vector3 flatDir = followerTrans.forward;
		// forward has length 1, so the flattened direction is rescaled to unit length; a straight
		// up or down forward flattens to zero, leaving only the height offset.
		float y = flatDir.magnitude;
		flatDir.y = 0;
		flatDir.Normalize();
		flatDir*=y;

		Vector3 offsetPos = followerTrans.position + flatDir * PositionOffset.z + Vector3.up * PositionOffset.y;

		RaycastHit hit;
		// The ray starts 10 above the spot and runs 20 down, so it finds ground from 10 above to
		// 10 below it.
		if (Physics.Raycast (offsetPos + Vector3.up*10, Vector3.down, out hit, 20, KeepAboveColliderMask)) {
			if (offsetPos.y<(hit.point.y+KeepAboveDist)) {
				offsetPos.y = hit.point.y+KeepAboveDist;
				Debug.DrawLine(offsetPos,hit.point,Color.red);
			}
		}

		transform.position = offsetPos;
		transform.LookAt(LookAt.position+LookOffset,Vector3.up);
	}
}
