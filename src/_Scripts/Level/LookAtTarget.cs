using UnityEngine;

// Keeps facing its target, the 3D camera unless one is set
public class LookAtTarget : MonoBehaviour
{
	public Transform m_oTarget;

	void Start()
	{
		if (m_oTarget == null) {
			m_oTarget = CameraManager.Instance.m_oCamera.transform;
		}
	}

	void Update()
	{
		transform.LookAt(m_oTarget.position);
	}
}
