/*
 * Evaluates a Catmull-Rom spline: the result equals p1 at t 0 and p2 at t 1, with p0 and p3
 * shaping the tangents.
 */
using UnityEngine;

public class Interpolation : MonoBehaviour 
{
	public static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
	{
		float t1 = t;
		float t2 = t * t1;
		float t3 = t * t2;
		
		return 0.5f * (( 2f * p1 ) + ( -p0 + p2 ) * t1 + ( 2 * p0 - 5 * p1 + 4 * p2 - p3 ) * t2 + ( -p0 + 3 * p1 - 3 * p2 + p3 ) * t3);
	}

}
