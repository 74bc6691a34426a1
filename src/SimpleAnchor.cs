/*
 * Pins an object to a screen edge, corner or center at the object's own depth, plus a world
 * offset. It uses the main camera unless one is given.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SimpleAnchor : MonoBehaviour 
{
	public enum Align
	{
		Min,
		Center,
		Max,
	}

	public Align Horizontal;
	public Align Vertical;
	public Vector3 Offset;
	public bool UpdateEachFrame;

	[Header("Optional")]
	public Camera CameraOverride;
	
	void Start () 
	{
		UpdatePos();
		// In play mode it stays running only when UpdateEachFrame is set. In edit mode it keeps
		// running, so Update keeps it placed while editing.
		if(!UpdateEachFrame && Application.isPlaying)
			enabled = false;
	}
	
	void UpdatePos () 
	{
		float z = transform.position.z;
		
		Camera camera = Camera.main;
		if(CameraOverride != null) camera = CameraOverride;
		if(camera == null) return;
		// ViewportToWorldPoint takes depth from the camera, so the object's z is made relative to
		// the camera's z.
		z -= camera.transform.position.z;
		
		Vector3 minPos = camera.ViewportToWorldPoint(new Vector3(0,0,z));
		Vector3 maxPos = camera.ViewportToWorldPoint(new Vector3(1,1,z));
		
		Vector3 thisPos = transform.position;
				
		// Center takes the midpoint of the visible range; with edges at -5 and 5 that is 0.
		if(Horizontal == Align.Min) thisPos.x = minPos.x;
		else if(Horizontal == Align.Center) thisPos.x = (minPos.x + maxPos.x)/2;
		else thisPos.x = maxPos.x;
		
		if(Vertical == Align.Min) thisPos.y = minPos.y;
		else if(Vertical == Align.Center) thisPos.y = (minPos.y + maxPos.y)/2;
		else thisPos.y = maxPos.y;
		
		transform.position = thisPos + Offset;
		
	}
	
	void Update()
	{
		UpdatePos();	
	}
}
