/*
 * Checks the Catmull-Rom and Bezier helpers against points worked by hand and against finite
 * differences, with one shared tolerance for vectors.
 */
using UnityEngine;
using Xunit;

public class SplineTests
{
	static void near(Vector3 _vExpected, Vector3 _vActual)
	{
		// Vectors count as equal within 1e-3 of distance, which allows for float rounding; the
		// message shows both on failure.
		Assert.True((_vExpected - _vActual).magnitude < 1e-3f, "expected " + _vExpected + ", got " + _vActual);
	}

	// Catmull-Rom: passes through the inner points evenly in t, tangent (p[i+1] - p[i-1]) / 2 per segment; static form agrees
	[Fact]
	public void crSplinePassesThroughItsInnerPoints()
	{
		// Five points give two segments, from point 1 to 2 and from 2 to 3; the outer points only
		// shape the end tangents.
		Vector3[] avPoints = { new Vector3(-1, 0, 0), Vector3.zero, new Vector3(1, 2, 0), new Vector3(3, 2, 1), new Vector3(4, 0, 1) };
		CRSpline oSpline = new CRSpline(avPoints);
		near(avPoints[1], oSpline.Interp(0f));
		near(avPoints[2], oSpline.Interp(0.5f));
		near(avPoints[3], oSpline.Interp(1f));
		near((avPoints[3] - avPoints[1]) * 0.5f, oSpline.Velocity(0.5f));
		near((avPoints[4] - avPoints[2]) * 0.5f, oSpline.Velocity(1f));
		Vector3 vVelocity;
		near(oSpline.Interp(0.3f), CRSpline.interpolate(0.3f, ref avPoints, out vVelocity));
		near(oSpline.Velocity(0.3f), vVelocity);
	}

	// Bezier curves: ends at the end points, Bernstein mid point, derivative of the position
	[Fact]
	public void bezierCurvesInterpolateAndDerive()
	{
		Vector3 vStart = Vector3.zero, vEnd = new Vector3(4, 0, 0), vControl1 = new Vector3(0, 4, 0), vControl2 = new Vector3(4, 4, 2);
		QuadBez oQuad = new QuadBez(vStart, vEnd, vControl1);
		CubicBez oCubic = new CubicBez(vStart, vEnd, vControl1, vControl2);
		near(vStart, oQuad.Interp(0f));
		near(vEnd, oQuad.Interp(1f));
		// The quadratic takes (start, end, control): 0.25·start + 0.5·(0,4,0) + 0.25·(4,0,0) =
		// (1,2,0).
		near(new Vector3(1, 2, 0), oQuad.Interp(0.5f));
		near(vStart, oCubic.Interp(0f));
		near(vEnd, oCubic.Interp(1f));
		// Cubic weights at 0.5 are 1/8, 3/8, 3/8, 1/8: 0.375·(0,4,0) + 0.375·(4,4,2) +
		// 0.125·(4,0,0) = (2,3,0.75).
		near(new Vector3(2, 3, 0.75f), oCubic.Interp(0.5f));
		// t takes 0.1, 0.5 and 0.9, so the central differences with step 1e-3 stay inside [0,1].
		for (float t = 0.1f; t < 1f; t += 0.4f) {
			near((oQuad.Interp(t + 1e-3f) - oQuad.Interp(t - 1e-3f)) / 2e-3f, oQuad.Velocity(t));
			near((oCubic.Interp(t + 1e-3f) - oCubic.Interp(t - 1e-3f)) / 2e-3f, oCubic.Velocity(t));
		}
	}
}
