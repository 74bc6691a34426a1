using UnityEngine;

public class HUDFPS : MonoBehaviour
{
	// Attach this to a GUIText to make a frames/second indicator.
	//
	// It calculates frames/second over each updateInterval,
	// so the display does not keep changing wildly.
	//
	// It is also fairly accurate at very low FPS counts (<10).
	// We do this not by simply counting frames per interval, but
	// by accumulating FPS for each frame. This way we end up with
	// correct overall FPS even if the interval renders something like
	// 5.5 frames.
	
	public TextMesh FPSTextMesh;
	public UnityEngine.GUIText GuiTextfield;
	public float UpdateInterval = 0.5F;
	
	private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	
	void  Start (){
		if(GuiTextfield == null && FPSTextMesh == null){
			UnityEngine.Debug.Log("UtilityFramesPerSecond needs a GUIText component!");
			enabled = false;
			return;
		}
		timeleft = UpdateInterval;	
	}

	void Update ()
	{
		timeleft -= Time.deltaTime;
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// display one fractional digit ( F1 format )
			float fps = accum/frames;
			string format = System.String.Format("{0:F1}",fps);
			if(GuiTextfield != null)
				GuiTextfield.text = format;
			else
				FPSTextMesh.text = format;
			
			if(fps < 10)
			{
				if(GuiTextfield != null)
					GuiTextfield.material.color = Color.red;
			}
			else if(fps < 30)
			{
				if(GuiTextfield != null)
					GuiTextfield.material.color = Color.yellow;
			}
			else if(GuiTextfield != null)
				GuiTextfield.material.color = Color.green;
			
			timeleft = UpdateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
}
