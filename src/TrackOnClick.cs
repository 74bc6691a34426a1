/*
 * Logs TrackingID as a screen view when the object's collider is clicked and released over it.
 */
using UnityEngine;
public class TrackOnClick : MonoBehaviour {
	public string TrackingID = string.Empty;
	
	void OnMouseUpAsButton()
	{
		UnityTracking.LogScreen (TrackingID);
	}
}
