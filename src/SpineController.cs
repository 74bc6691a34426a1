using UnityEngine;

public class SpineController : MonoBehaviour {
	public float spineAngleX;
	public float spineAngleZ;

	public Transform spineX;
	public Transform spineZ;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Quaternion parentRot = transform.rotation;
		Vector3 angles = parentRot.eulerAngles;
		spineAngleX = Mathf.LerpAngle(spineAngleX,spineX.localRotation.eulerAngles.x-angles.x,0.2f);
		spineAngleZ = Mathf.LerpAngle(spineAngleZ,spineZ.localRotation.eulerAngles.z-angles.z,0.2f);


		spineAngleX = clampAngle(spineAngleX,-30,30);
		spineAngleZ = clampAngle(spineAngleZ,-30,30);
	}

	float clampAngle(float angle, float min, float max) {
		if (angle<90 || angle > 270){       // if angle in the critic region...
			if (angle>180) angle -= 360;  // convert all angles to -180..+180
			if (max>180) max -= 360;
			if (min>180) min -= 360;  
		}    
		return Mathf.Clamp(angle,min,max);
	}
}
