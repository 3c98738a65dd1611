/*
 * Scene singleton for cutscenes. setUpDown places the cinematic root at an origin or raised by
 * m_fUpOffsetY. play sets the Animator parameter "state" to 1 on the cinematic whose index is the
 * eCinematic value. It also records that index, so stopCurrent sets "state" back to 0 on the same
 * Animator.
 */
using UnityEngine;

public class CinematicManager : MonoBehaviour {
	
	public GameObject m_oCinematicMaster;
	
	public Transform m_oCinematicOrigin;
	public float m_fUpOffsetY = 540.0f;
	public Animator[] m_aoCinematics = new Animator[6];
	private int m_iCurrentCinematic;
	
	/**
	 * Singleton
	 */
	static private CinematicManager instance = null;
	static public CinematicManager Instance {
		get {
			if (instance == null) {
				instance = GameObject.Find("CinematicManager").GetComponent<CinematicManager>();
			}
			return instance;       
		}
	}
	
	private CinematicManager () {
	}
	
	public void setUpDown (bool _bUp) {
		if (_bUp) {
			// With the origin at y 0, "up" puts the root at y 540.
			m_oCinematicMaster.transform.localPosition = m_oCinematicOrigin.position+new Vector3(0, m_fUpOffsetY, 0);
		}
		else {
			m_oCinematicMaster.transform.localPosition = m_oCinematicOrigin.position;
		}
	}
	
	public void play (eCinematic _iCinematic) {
		m_iCurrentCinematic = (int)_iCinematic;
		m_aoCinematics[m_iCurrentCinematic].SetInteger("state", 1);
	}
	
	public void stopCurrent () {
		// Before any call to play, the index is 0, so the first Animator is stopped.
		m_aoCinematics[m_iCurrentCinematic].SetInteger("state", 0);
	}
}
