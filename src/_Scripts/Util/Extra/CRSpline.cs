/*
 * Evaluates a Catmull-Rom spline through a copied array of points, giving position and tangent for
 * a normalised t, and draws it as gizmos. The curve runs from the second point to the
 * second-to-last; the end points only shape it.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CRSpline
{
	public Vector3[] pts;
	public CRSpline(params Vector3[] pts)
	{
		this.pts = new Vector3[pts.Length];
		Array.Copy(pts,this.pts,pts.Length);
	}

	public Vector3 Interp(float t)
	{
		//Find relevant 4 points to result
		int points = pts.Length-3;
		// n points give n-3 segments and t in 0..1 is spread over them, e.g. 6 points, t 0.5: 1.5
		// gives segment 1, localT 0.5, points 1 to 4. A t of 1 is clamped into the last segment
		// with localT 1. At least four points are needed.
		int pIndx = Mathf.Min(Mathf.FloorToInt(t*points), points-1);
		float localT = t*points - pIndx;
		Vector3 p0 = pts[pIndx];
		Vector3 p1 = pts[pIndx+1];
		Vector3 p2 = pts[pIndx+2];
		Vector3 p3 = pts[pIndx+3];

		//Catmull-Rom Spline Equation
		return 0.5f * ((-p0 + 3*p1 - 3*p2 + p3) * (localT*localT*localT) +
		               (2*p0 - 5*p1 + 4*p2 - p3) * (localT*localT) +
		               (-p0 + p2) * localT  + 
		               2*p1);
	}

	public static Vector3 interpolate(float t, ref Vector3[] _aoPts, out Vector3 _vVelocity)
	{
		//Find relevant 4 points to result
		int points = _aoPts.Length-3;
		int pIndx = Mathf.Min(Mathf.FloorToInt(t*points), points-1);
		float localT = t*points - pIndx;
		Vector3 p0 = _aoPts[pIndx];
		Vector3 p1 = _aoPts[pIndx+1];
		Vector3 p2 = _aoPts[pIndx+2];
		Vector3 p3 = _aoPts[pIndx+3];

		// Derivative with respect to localT, not t, so it is not scaled by the segment count.
		_vVelocity = 1.5f*(-p0 + 3*p1 - 3*p2 + p3) * (localT*localT) + (2*p0 - 5*p1 + 4*p2 - p3) * localT + 
			0.5f* p2 - 0.5f* p0;
		

		//Catmull-Rom Spline Equation
		return 0.5f * ((-p0 + 3*p1 - 3*p2 + p3) * (localT*localT*localT) +
		               (2*p0 - 5*p1 + 4*p2 - p3) * (localT*localT) +
		               (-p0 + p2) * localT  + 
		               2*p1);
	}

	public Vector3 Velocity(float t)
	{
		//Find relevant 4 points to result
		int points = pts.Length-3;
		int pIndx = Mathf.Min(Mathf.FloorToInt(t*points), points-1);
		float localT = t*points - pIndx;
		Vector3 p0 = pts[pIndx];
		Vector3 p1 = pts[pIndx+1];
		Vector3 p2 = pts[pIndx+2];
		Vector3 p3 = pts[pIndx+3];
		
		return 1.5f*(-p0 + 3*p1 - 3*p2 + p3) * (localT*localT) + (2*p0 - 5*p1 + 4*p2 - p3) * localT + 
			0.5f* p2 - 0.5f* p0;
	}

	public void GizmoDraw(float t)
	{
		Gizmos.color = Color.white;
		Vector3 prev = Interp(0);
		// Twenty straight pieces approximate the curve, then a blue line shows the tangent at t.
		for (int i = 1; i <= 20; i++)
		{
			float tt = i/(float)20;
			Vector3 pt = Interp(tt);
			Gizmos.DrawLine(pt, prev);
			prev = pt;
		}
		Gizmos.color = Color.blue;
		Vector3 loc = Interp(t);
		Gizmos.DrawLine(loc, loc + Velocity(t));
	}
}
