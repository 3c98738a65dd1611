/*
 * Each frame, turns the object to face the camera held by CameraManager.
 */
using UnityEngine;

public class Billboard : MonoBehaviour {
	public bool fixYAxis = true;
	
	private void Update () {
		Transform l_oCameraTransform = CameraManager.Instance.m_oCamera.transform;
		
		// With fixYAxis, the target is the camera's position at the object's own height, so the
		// object only turns about the vertical axis.
		if (fixYAxis) {
			Vector3 l_vPosition = l_oCameraTransform.position;
			l_vPosition.y = transform.position.y;
			transform.LookAt (l_vPosition, Vector3.up);
		}
		else {
			transform.LookAt (l_oCameraTransform, Vector3.up);
		}
	}
}
