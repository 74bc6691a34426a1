using UnityEngine;

public class MaterialColorSet : MonoBehaviour {

	public Color SetColor;

	// Use this for initialization
	void Start () {
		this.renderer.material.color = SetColor;
	}
}
