/*
 * Gives a GUIText a drop shadow by cloning its object, parenting the clone under the original,
 * pushing it 5 units back along local z, and shifting its text 2 pixels right and 2 down in a
 * separate font. ShadowHelper does this on demand for one text or a list. TextWithShadow does it
 * once in Start and then keeps both texts equal through setText.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AssemblyCSharp
{
	public class ShadowHelper : MonoBehaviour {
		/// <summary>
		/// Returns shadows in the same order as the input list; an empty list gives an empty
		/// result.
		/// </summary>
		public static List<GUIText> MakeShadows(List<GUIText> texts, Font shadowFont){
			var shadowTexts = new List<GUIText>();
			foreach(var text in texts){
				var shadowText = MakeShadow(text, shadowFont);
				shadowTexts.Add(shadowText);
			}
			
			return shadowTexts;
		}

		public static GUIText MakeShadow(GUIText text, Font shadowFont)
		{
			var shadow = (GameObject)GameObject.Instantiate(text.gameObject, text.transform.position, text.transform.rotation);
			shadow.transform.parent = text.transform;
			shadow.transform.Translate(0, 0, -5f);
			
			var shadowText = shadow.GetComponent<GUIText>();
			var shadowPixelOffset = shadowText.pixelOffset;
			shadowPixelOffset.x += 2;
			shadowPixelOffset.y -= 2;
			shadowText.pixelOffset = shadowPixelOffset;
			shadowText.font = shadowFont;
			
			return shadowText;
		}
	}
}

public class TextWithShadow : MonoBehaviour {

	public GUIText tf;
	public Font shadowFont;
	
	private GUIText tfShadow;
	
	
	void Start ()
	{
		tf = GetComponent<GUIText>();
		var shadow = (GameObject)GameObject.Instantiate(tf.gameObject, tf.transform.position, tf.transform.rotation);
		// The clone carries a copy of this component, whose Start would spawn another shadow, and
		// so on without end.
		DestroyImmediate(shadow.GetComponent<TextWithShadow>());
		shadow.transform.parent = tf.transform;
		shadow.transform.Translate(0, 0, -5f);

		var shadowText = shadow.GetComponent<GUIText>();
		var shadowPixelOffset = shadowText.pixelOffset;
		shadowPixelOffset.x += 2;
		shadowPixelOffset.y -= 2;
		shadowText.pixelOffset = shadowPixelOffset;
		shadowText.font = shadowFont;

		tfShadow = shadowText;
		
	}

	
	
	/// <summary>
	/// Needs Start to have run first, since tfShadow is only set there.
	/// </summary>
	public void setText(string text)
	{
		tf.text = text;
		tfShadow.text = text;
	}

	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
