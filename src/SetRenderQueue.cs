/*
 * Sets the material's render queue once at startup to a preset band plus an extra offset, then
 * removes itself.
 */
using UnityEngine;

[RequireComponent (typeof (MeshRenderer))]
public class SetRenderQueue : MonoBehaviour {

	public enum RenderQueue {
		Background = 0,
		Middle = 1000,
		Foreground = 4000,
		OnTop = 8000
	}
	
	public int OrderAdd;
	public RenderQueue Order;
	
	void Start ()
	{
		// For example, Foreground with OrderAdd 5 gives queue 4005.
		GetComponent<MeshRenderer>().material.renderQueue = (int)Order + OrderAdd;
		Destroy(this);
		
	}
}
