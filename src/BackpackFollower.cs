using UnityEngine;

public class BackpackFollower : MonoBehaviour {
	public SpineController target;

	private Vector3 orgPos;

	public Vector2 Scales = Vector2.one;
	// Use this for initialization
	void Start () {
		orgPos = transform.localPosition;
	}
	
	// Update is called once per frame
	void LateUpdate () {

		Vector3 offset = new Vector3 ();
		offset.z = Mathf.Clamp (target.spineAngleZ*Scales.x, -0.2f, 0.2f);
		offset.y = Mathf.Clamp (target.spineAngleX*Scales.y, 0.0f, 0.3f);

		transform.localPosition = orgPos+offset;
	}
}
