/*
 * Holds references to three effect objects for a checkpoint; it has no behaviour.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour {
	
	public GameObject m_oPasiveFX;
	public GameObject m_oActivationFX;
	public GameObject m_oActiveFX;
	
}
