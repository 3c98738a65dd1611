/*
 * At Awake, builds a looping spline through the path's child waypoints and measures it into an
 * arc-length table. Each frame it moves the object along that spline by a fraction of the total
 * length and eases the object's facing toward the direction of travel. m_fPercentage is distance
 * along the path divided by total length; the table converts it to spline time, so speed stays
 * even where waypoints are unevenly spaced. With m_bManualUpdate set, the owner must call update
 * itself.
 */
using UnityEngine;
using System.Collections.Generic;

// Moves along a closed Catmull-Rom spline through the child transforms of path, at speed units per second
public class PathFollower : MonoBehaviour
{
	public Transform path;
	public float speed = 1.0f;
	public float turnSpeed = 5.0f;
	public bool orientate = true;
	public bool m_bManualUpdate = false;

	private const int m_iSamplesPerWaypoint = 16;
	private CRSpline m_oSpline;
	private float[] m_afDistances;
	private float m_fLength;
	private float m_fPercentage;
	private Quaternion m_vRotation = Quaternion.identity;

	void Awake()
	{
		List<Vector3> avWaypoints = new List<Vector3>();
		foreach (Transform oWaypoint in path) {
			avWaypoints.Add(oWaypoint.position);
		}

		int iCount = avWaypoints.Count;
		// The point list wraps around. Waypoints A, B, C give C, A, B, C, A, B, so both ends of
		// the list carry neighbours taken from the other end of the loop.
		Vector3[] avPoints = new Vector3[iCount + 3];
		for (int i = 0; i < avPoints.Length; ++i) {
			avPoints[i] = avWaypoints[(i + iCount - 1) % iCount];
		}
		m_oSpline = new CRSpline(avPoints);

		// arc length table, so that speed and percentage are along the path
		m_afDistances = new float[iCount * m_iSamplesPerWaypoint + 1];
		Vector3 vPrevious = m_oSpline.Interp(0);
		for (int i = 1; i < m_afDistances.Length; ++i) {
			Vector3 vPoint = m_oSpline.Interp(i / (float)(m_afDistances.Length - 1));
			m_afDistances[i] = m_afDistances[i - 1] + Vector3.Distance(vPrevious, vPoint);
			vPrevious = vPoint;
		}
		m_fLength = m_afDistances[m_afDistances.Length - 1];

		updatePathPosition(0);
	}

	void Update()
	{
		if (!m_bManualUpdate && StateManager.Instance.isGamePlaying()) {
			update();
		}
	}

	private float getSplineTime(float _fPercentage)
	{
		float fDistance = _fPercentage * m_fLength;
		int iLast = m_afDistances.Length - 1;
		int i = 0;
		// A linear scan finds the sample interval that holds the distance. It stops at iLast - 1
		// so that i + 1 stays in range.
		while (i < iLast - 1 && m_afDistances[i + 1] < fDistance) {
			++i;
		}
		float fSegment = m_afDistances[i + 1] - m_afDistances[i];
		// Example: entries 2.0 and 2.5 around distance 2.2 give a local fraction of 0.4, so the
		// time is (i + 0.4) / iLast. A zero-length interval yields its start.
		float fLocal = fSegment > 0 ? Mathf.Clamp01((fDistance - m_afDistances[i]) / fSegment) : 0;
		return (i + fLocal) / iLast;
	}

	private void setPercentage(float _fPercentage, float _fTurn)
	{
		m_fPercentage = _fPercentage;
		float fTime = getSplineTime(m_fPercentage);
		transform.position = m_oSpline.Interp(fTime);

		Vector3 vVelocity = m_oSpline.Velocity(fTime);
		// A near-zero velocity keeps the previous facing, since a zero vector gives LookRotation
		// no direction.
		if (vVelocity.sqrMagnitude > 0.000001f) {
			m_vRotation = Quaternion.Slerp(m_vRotation, Quaternion.LookRotation(vVelocity), _fTurn);
		}
		if (orientate) {
			transform.rotation = m_vRotation;
		}
	}

	// moves along the path this frame; returns the time moved
	public float update()
	{
		float fDeltaTime = Time.deltaTime;
		// speed / length turns units per second into fraction of the path per second, and Repeat
		// wraps anything past 1 back to the start. turnSpeed × delta time is the Slerp fraction,
		// so the facing eases toward the path direction.
		setPercentage(Mathf.Repeat(m_fPercentage + fDeltaTime * speed / m_fLength, 1), turnSpeed * fDeltaTime);
		return fDeltaTime;
	}

	public float getPercentage()
	{
		return m_fPercentage;
	}

	public void updatePathPosition(float _fPercentage)
	{
		// A turn fraction of 1 snaps the facing straight to the path direction.
		setPercentage(Mathf.Repeat(_fPercentage, 1), 1);
	}

	// where the follower is after _fTime seconds of moving from the path's first waypoint
	public void updatePathPositionInTime(float _fTime)
	{
		// Example: speed 2 on a 10-unit path for 7 s gives 1.4, which wraps to 0.4.
		updatePathPosition(_fTime * speed / m_fLength);
	}

	public Vector3 getWaypointDirection()
	{
		return m_vRotation * Vector3.forward;
	}
}
