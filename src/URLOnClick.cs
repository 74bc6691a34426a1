/*
 * Opens the configured URL when the object is clicked and released over its collider.
 */
using UnityEngine;

public class URLOnClick : MonoBehaviour {

	public string URL = string.Empty;

	void OnMouseUpAsButton()
	{
		Application.OpenURL(URL);
	}

}
