/*
 * Copies a SpineController's spine angles onto this object's local Euler angles each LateUpdate,
 * which runs after every Update of the frame. Each of fromX, fromY and fromZ picks which local
 * axis receives that source angle, or none. The result is then scaled per axis and offset.
 */
using UnityEngine;

public class CustomRotationFollower : MonoBehaviour {

	public SpineController target;
	public Vector3 angleMul = new Vector3(1f, 1f, 1f);
	public Vector3 angleOffset = new Vector3();

	public axis fromX;
	public axis fromY;
	public axis fromZ;


	public enum axis {
		x,
		y,
		z,
		none
	}

	// Use this for initialization
	void Start() {
	}

	// Update is called once per frame
	void LateUpdate () {

		Vector3 newAngle = transform.localRotation.eulerAngles;
		Vector3 oldAngle = new Vector3();
		oldAngle.x = target.spineAngleX;
		oldAngle.z = target.spineAngleZ;

		// Later mappings overwrite earlier ones when two sources target the same axis. For
		// example, fromX = z with angleMul.z of -1 turns spineAngleX 30 into local z -30 plus
		// angleOffset.z.
		if (fromX == axis.x)
			newAngle.x = oldAngle.x;
		if (fromX == axis.y)
			newAngle.y = oldAngle.x;
		if (fromX == axis.z)
			newAngle.z = oldAngle.x;

		if (fromY == axis.x)
			newAngle.x = oldAngle.y;
		if (fromY == axis.y)
			newAngle.y = oldAngle.y;
		if (fromY == axis.z)
			newAngle.z = oldAngle.y;

		if (fromZ == axis.x)
			newAngle.x = oldAngle.z;
		if (fromZ == axis.y)
			newAngle.y = oldAngle.z;
		if (fromZ == axis.z)
			newAngle.z = oldAngle.z;

		// Multipliers also apply to axes that no source was mapped to, scaling their current
		// angle.
		newAngle.x *= angleMul.x;
		newAngle.y *= angleMul.y;
		newAngle.z *= angleMul.z;
		newAngle += angleOffset;

		Quaternion newRot = new Quaternion();
		newRot.eulerAngles = newAngle;

		transform.localRotation = newRot;
	}
}
