/*
 * Converts between Vector2 and Vector3; the xz pair maps a Vector2's y to z and drops or zeroes
 * the height.
 */
using UnityEngine;

public static class sLines
{
	public static Vector3 toVector3xy(Vector2 _v)
	{
		return new Vector3(_v.x, _v.y, 0);
	}

	public static Vector2 toVector2xz(this Vector3 _v)
	{
		return new Vector2(_v.x, _v.z);
	}

	public static Vector3 toVector3xz(this Vector2 _v)
	{
		return new Vector3(_v.x, 0, _v.y);
	}
}
