/*
 * Picks random points inside a box centered on the object's position.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Volume : MonoBehaviour {

	public enum VolumeType
	{
		Box,
	}
	
	public VolumeType Type;
	
	void Start ()
	{
		
	}
	
	public Vector3 RandomPointInVolume()
	{
		var scale = transform.localScale;
		var random = new Vector3();
		
		if(Type == VolumeType.Box)
		{
			// Each axis spans minus to plus the local scale, so a scale of 2 yields a range 4
			// wide; rotation is not applied.
			random.x = Random.Range(-scale.x, scale.x);
			random.y = Random.Range(-scale.y, scale.y);
			random.z = Random.Range(-scale.z, scale.z);
			
			return random + transform.position;
		}
		else
			throw new System.InvalidOperationException("Unsupported volume type");
	}
}
