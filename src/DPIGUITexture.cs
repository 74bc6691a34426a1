/*
 * Scales a GUITexture so its height is a fixed share of the screen while its width keeps the pixel
 * inset's aspect ratio.
 */
using UnityEngine;

public class DPIGUITexture : MonoBehaviour {

	public float size = 0.05f;

	void Start () {
		GUITexture gui = GetComponent<GUITexture>();
		float guiWidth = gui.pixelInset.width;
		float guiHeight = gui.pixelInset.height;

		float screenAspectRatio = (float)Screen.width/Screen.height;
		float pixelAspectRatio = guiWidth/guiHeight;
		
		// For example, a 200x100 inset on a 16:9 screen with size 0.05 gives x = 2 * 0.05 / 1.78,
		// about 0.056.
		float scaleFactorX = pixelAspectRatio * size / screenAspectRatio;
		float scaleFactorY = size;
		
		transform.localScale = new Vector3(scaleFactorX, scaleFactorY, 1.0f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
