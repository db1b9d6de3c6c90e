/*
 * Returns random colours with each channel drawn from 0 to 1; the RGB variant leaves alpha at 1.
 */
using UnityEngine;

public class OTColors 
{
		public static Color RandomRGBColor()
		{
			return new Color(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f));	
		}
	
		public static Color RandomRGBAColor()
		{
			return new Color(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f));	
		}	
}
