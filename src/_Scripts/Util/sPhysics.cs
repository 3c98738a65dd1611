/*
 * Wraps Physics.Linecast and keeps the last hit in one static field, so point, getLinecastPoint
 * and getLinecastCollider describe the latest cast; verticalLinecast casts from _fDistance above
 * the point to _fDistance below it.
 */
using UnityEngine;

public static class sPhysics
{
	private static RaycastHit m_oHit;

	public static Vector3 point
	{
		get { return m_oHit.point; }
	}

	public static bool linecast(Vector3 _vFrom, Vector3 _vTo, int _iMask)
	{
		return Physics.Linecast(_vFrom, _vTo, out m_oHit, _iMask);
	}

	public static bool verticalLinecast(Vector3 _vPoint, float _fDistance, int _iMask)
	{
		return linecast(_vPoint + Vector3.up * _fDistance, _vPoint - Vector3.up * _fDistance, _iMask);
	}

	public static Vector3 getLinecastPoint()
	{
		return m_oHit.point;
	}

	public static Collider getLinecastCollider()
	{
		return m_oHit.collider;
	}
}
