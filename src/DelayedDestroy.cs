/*
 * Destroys its game object once Delay seconds of frame time have built up.
 */
using UnityEngine;

public class DelayedDestroy : MonoBehaviour {

	
	public float Delay = 1.0f;
	private float time;
	
	void Start ()
	{
		time = 0;
		
	}

	void Update()
	{
		time += Time.deltaTime;
		if(time > Delay)
			Destroy(gameObject);
	}
	
}
