/*
 * Hides the required MeshRenderer at Start, then removes this component.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class HideAfterStart : MonoBehaviour {

	// Use this for initialization
	void Start() {
		GetComponent<MeshRenderer>().enabled = false;
		Destroy(this);
	}
	
}
