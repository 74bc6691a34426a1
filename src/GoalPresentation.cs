/*
 * On the first trigger entry by any collider, gives every listed mesh renderer ActiveMaterial;
 * later entries change nothing.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Collider))]
public class GoalPresentation : MonoBehaviour {
	public Material IdleMaterial;
	public Material ActiveMaterial;
	public List<MeshRenderer> MeshesToChangeMat;


	private bool Triggered = false;

	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter(Collider other) {
		if(!Triggered) {
			for (int i = 0; i < MeshesToChangeMat.Count; i++) {
				MeshesToChangeMat[i].material = ActiveMaterial;
			}
		}
		Triggered = true;
	}
}
