/*
 * Cubic Bezier from st to en shaped by ctrl1 and ctrl2: Interp gives the point at t in 0..1,
 * Velocity its derivative, and GizmoDraw shows the handles in red, the curve in white and the
 * tangent in blue.
 */
using UnityEngine;

[System.Serializable]
public class CubicBez
{
	public Vector3 st;
	public Vector3 en;
	public Vector3 ctrl1;
	public Vector3 ctrl2;

	public CubicBez(Vector3 st, Vector3 en, Vector3 ctrl1, Vector3 ctrl2)
	{
		this.st = st;
		this.en = en;
		this.ctrl1 = ctrl1;
		this.ctrl2 = ctrl2;
	}
	
	public Vector3 Interp(float t)
	{	
		float t1 = (1 - t);
		return t1*t1*t1*st + 3*t1*t1*t*ctrl1 + 3*t1*t*t*ctrl2 + t*t*t*en;
	}
	
	public Vector3 Velocity(float t)
	{
		// Expanded derivative; at t 0 it is 3(ctrl1 - st), at t 1 it is 3(en - ctrl2).
		return (-3*st + 9*ctrl1 - 9*ctrl2 + 3*en) * t*t + (6*st - 12*ctrl1 + 6*ctrl2) * t + -3*st + 3*ctrl1;
	}
	
	public void GizmoDraw(float t)
	{
		Gizmos.color = Color.red;
		Gizmos.DrawLine(st, ctrl1);
		Gizmos.DrawLine(ctrl2, en);
		Gizmos.color = Color.white;
		Vector3 prev = st;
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
