/*
 * Static helpers that write a solid color into a Texture2D region. None of them calls Apply, so
 * callers must upload the pixels themselves.
 */
using UnityEngine;

public class TextureUtil {
	
	public static void FillEntire(Texture2D texture, Color color)
	{
		FillRect(texture, 0, 0, texture.width, texture.height, color);
	}
	
	public static void FillRect(Texture2D texture, int x, int y, int w, int h, Color color)
	{
		int n = w*h;
		Color[] fillColors = new Color[n];
	    // Fills the buffer from the last index down to 0.
	    while(--n >= 0)
		{
	         fillColors[n] = color;
	    }
		
		texture.SetPixels(x, y, w, h, fillColors);		
	}
	
	public static void FillCircle(Texture2D texture, int orgX, int orgY, int radius, Color color)
	{
		int sqrR = radius*radius;
		// Tests every pixel in the bounding square against the circle equation; radius 2 sets 13
		// pixels.
		for(int y=-radius; y<=radius; y++)
		{
			for(int x=-radius; x<=radius; x++)
			{
				if(x*x + y*y <= sqrR)
				{
					texture.SetPixel(orgX + x, orgY + y, color);
				}
			}
		}
	}
}
