/*
 * Holds lists of meshes and materials and registers itself in Dependencies on Awake so others can
 * look it up.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(MeshRenderer))]
public class HeadGear : MonoBehaviour {
	public List<Mesh> Meshes;
	public List<Material> Materials;

	// Use this for initialization
	void Awake () {
		Dependencies.Set<HeadGear>(this);
	}

}
