/*
 * Quadratic Bezier from st to en pulled toward ctrl, with Interp for the position at t in 0..1,
 * Velocity for its derivative and GizmoDraw for the control polygon, curve and tangent.
 */
using UnityEngine;

[System.Serializable]
public class QuadBez
{
	public Vector3 st;
	public Vector3 en;
	public Vector3 ctrl;

	public QuadBez(Vector3 st, Vector3 en, Vector3 ctrl)
	{
		this.st = st;
		this.en = en;
		this.ctrl = ctrl;
	}

	public Vector3 Interp(float t)
	{
		float t1 = (1 - t);
		return t1*t1*st + 2*t1*t*ctrl + t*t*en;
	}

	public Vector3 Velocity(float t)
	{
		// At t 0 this is 2(ctrl - st), at t 1 it is 2(en - ctrl).
		return (2*st - 4*ctrl + 2*en) * t + 2*ctrl-2*st;
	}

	public void GizmoDraw(float t)
	{
		Gizmos.color = Color.red;
		Gizmos.DrawLine(st, ctrl);
		Gizmos.DrawLine(ctrl, en);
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
