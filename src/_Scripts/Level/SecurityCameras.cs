/*
 * Collects the SightCones whose initialize succeeds and remembers their starting rotations. Each
 * update swings all of them together in a sine sweep about world up, then tests whether any
 * visible player is inside a cone and in its line of sight. A player must stay seen for more than
 * m_fNeededSpottedTime of accumulated frame time before update reports it. A frame in which nobody
 * is seen resets that timer.
 */
using UnityEngine;
using System.Collections.Generic;

// The level's security cameras: the sight cones below "securityCamerasManager", sweeping from side to side
public class SecurityCameras : MonoBehaviour
{
	public float watchSpeed = 1.0f;
	public float watchAngle = 20.0f;
	public float m_fNeededSpottedTime = 0.1f;

	private SightCone[] m_aoCones = new SightCone[0];
	private Quaternion[] m_avInitialRotations = new Quaternion[0];
	private float m_fTimer;
	private float m_fSpottedTimer;

	private SecurityCameras() { }

	public void initialize()
	{
		List<SightCone> aoCones = new List<SightCone>();
		foreach (SightCone oCone in GetComponentsInChildren<SightCone>()) {
			// Cones whose initialize returns false are left out of both the sweep and the tests.
			if (oCone.initialize()) {
				aoCones.Add(oCone);
			}
		}
		m_aoCones = aoCones.ToArray();
		m_avInitialRotations = new Quaternion[m_aoCones.Length];
		for (int i = 0; i < m_aoCones.Length; ++i) {
			m_avInitialRotations[i] = m_aoCones[i].transform.rotation;
		}
	}

	public void start()
	{
		m_fTimer = 0;
		m_fSpottedTimer = 0;
		for (int i = 0; i < m_aoCones.Length; ++i) {
			m_aoCones[i].transform.rotation = m_avInitialRotations[i];
		}
	}

	// true when a camera sees a visible player, whose index goes to _iSpottedPlayer
	public bool update(ref int _iSpottedPlayer)
	{
		m_fTimer += Time.deltaTime;
		// The offset is sin(t × watchSpeed) × watchAngle degrees, so each cone swings ±watchAngle
		// around its start rotation. Multiplying on the left turns it about world up.
		Quaternion vWatch = Quaternion.AngleAxis(Mathf.Sin(m_fTimer * watchSpeed) * watchAngle, Vector3.up);
		for (int i = 0; i < m_aoCones.Length; ++i) {
			m_aoCones[i].transform.rotation = vWatch * m_avInitialRotations[i];
			m_aoCones[i].update();
			m_aoCones[i].render();
		}

		Player[] aoPlayers = PlayerManager.Instance.m_aoPlayers;
		for (int j = 0; j < aoPlayers.Length; ++j) {
			if (!aoPlayers[j].isPlayerVisible()) {
				continue;
			}
			Vector3 vPlayerPos = aoPlayers[j].position;
			for (int i = 0; i < m_aoCones.Length; ++i) {
				SightCone oCone = m_aoCones[i];
				// The line-of-sight test aims one unit above the player's position.
				if (oCone.gameObject.activeSelf && oCone.isPointInside(vPlayerPos) && oCone.isPointInSight(vPlayerPos + Vector3.up)) {
					m_fSpottedTimer += Time.deltaTime;
					if (m_fSpottedTimer > m_fNeededSpottedTime) {
						_iSpottedPlayer = j;
						return true;
					}
					// The first cone that sees a player ends the test. The timer therefore grows
					// by at most one frame's time per frame, however many cones or players see.
					return false;
				}
			}
		}
		m_fSpottedTimer = 0;
		return false;
	}
}
