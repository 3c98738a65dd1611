/*
 * Holds the editable data for a GUI animation: a name, the name of the animation to play at its
 * end, a duration, loop and pixel flags, and one curve for each axis of position, rotation and
 * scale. The only code here runs when gizmos are drawn. It fills any missing curve with a default.
 */
using UnityEngine;

public class GUIAnimation : MonoBehaviour {
	public string m_sName;
	public string m_sPlayAtEnd;
	
	public float m_fDuration = 1;
	
	public bool m_bLoops;
	public bool m_bInPixels;
	
	public AnimationCurve m_oPositionX;
	public AnimationCurve m_oPositionY;
	public AnimationCurve m_oPositionZ;
	
	public AnimationCurve m_oRotationX;
	public AnimationCurve m_oRotationY;
	public AnimationCurve m_oRotationZ;
	
	public AnimationCurve m_oScaleX;
	public AnimationCurve m_oScaleY;
	public AnimationCurve m_oScaleZ;
	
	void Awake () {
	}
	
	void OnDrawGizmos () {
		// A curve counts as missing when it is null or has no keys; position and rotation then get
		// the zero curve.
		if (m_oPositionX == null || m_oPositionX.length == 0) {
			m_oPositionX = UnityUtils.getCurveZero();
		}
		if (m_oPositionY == null || m_oPositionY.length == 0) {
			m_oPositionY = UnityUtils.getCurveZero();
		}
		if (m_oPositionZ == null || m_oPositionZ.length == 0) {
			m_oPositionZ = UnityUtils.getCurveZero();
		}
		
		if (m_oRotationX == null || m_oRotationX.length == 0) {
			m_oRotationX = UnityUtils.getCurveZero();
		}
		if (m_oRotationY == null || m_oRotationY.length == 0) {
			m_oRotationY = UnityUtils.getCurveZero();
		}
		if (m_oRotationZ == null || m_oRotationZ.length == 0) {
			m_oRotationZ = UnityUtils.getCurveZero();
		}
		
		// Scale axes get the one curve instead, so an unset scale axis stays at 1 rather than 0.
		if (m_oScaleX == null || m_oScaleX.length == 0) {
			m_oScaleX = UnityUtils.getCurveOne();
		}
		if (m_oScaleY == null || m_oScaleY.length == 0) {
			m_oScaleY = UnityUtils.getCurveOne();
		}
		if (m_oScaleZ == null || m_oScaleZ.length == 0) {
			m_oScaleZ = UnityUtils.getCurveOne();
		}
	}
}
