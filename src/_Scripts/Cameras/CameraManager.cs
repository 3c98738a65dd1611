/*
 * Blends the 3D camera from the pose it last had towards the current GameCamera's pose, adds a
 * fading random rumble, and works out the 2D camera's bottom-left corner on Awake. The shared
 * instance is looked up once by the object name "CameraManager". setCamera records the starting
 * pose and switches cameras. update is called from outside each frame: it lets the GameCamera move
 * first, then places the 3D camera on the blend and shakes it.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour {
	public Camera m_oCamera;
	public Camera m_oCamera2D;
	[HideInInspector]
	public Vector3 m_vBottomLeft2DCameraPosition;

	private GameCamera m_oCurrentCamera;
	private Vector3 m_vFromPosition;
	private Quaternion m_qFromRotation;
	private float m_fFromFov;
	private float m_fTransitionTime;
	private float m_fTransitionTimer;

	private float m_fRumbleIntensity;
	private float m_fRumbleTime;
	private float m_fRumbleTimer;

	private CameraManager() { }

	private static CameraManager instance = null;
	public static CameraManager Instance {
		get {
			if (instance == null) {
				instance = GameObject.Find("CameraManager").GetComponent<CameraManager>();
			}
			return instance;
		}
	}

	void Awake() {
		// the 2D camera shows UnityUtils.m_fStandardHeight units in height
		Transform o2D = m_oCamera2D.transform;
		float fHalfHeight = UnityUtils.m_fStandardHeight * 0.5f;
		// With half height h and aspect a, the corner lies h·a to the left of the centre and h
		// below it: for h 5 and a 16/9, that is 8.89 and 5.
		m_vBottomLeft2DCameraPosition = o2D.position - o2D.right * (fHalfHeight * m_oCamera2D.aspect) - o2D.up * fHalfHeight;
	}

	public void useCameraInitializer() {
		CameraInitializer oCameraInitializer = (CameraInitializer)FindObjectOfType(typeof(CameraInitializer));
		if (oCameraInitializer == null) {
			DebugUtils.logError("No GameObject with CameraInitializer in this scene.");
			return;
		}
		setCamera(oCameraInitializer.GetComponent<GameCamera>(), 0);
	}

	public void setCamera(GameCamera _oCamera, float _fTime) {
		// Setting the same camera again calls neither exit nor enter, but it still restarts the
		// blend from the present pose.
		if (_oCamera != m_oCurrentCamera) {
			if (m_oCurrentCamera != null) {
				m_oCurrentCamera.exit();
			}
			m_oCurrentCamera = _oCamera;
			m_oCurrentCamera.enter();
		}

		Transform oTransform = m_oCamera.transform;
		m_vFromPosition = oTransform.position;
		m_qFromRotation = oTransform.rotation;
		m_fFromFov = m_oCamera.fieldOfView;
		m_fTransitionTime = _fTime;
		m_fTransitionTimer = 0;
		m_oCamera.backgroundColor = _oCamera.backgroundColor;

		// A time of zero or less puts the camera on the target at once.
		if (_fTime <= 0) {
			follow(1);
		}
	}

	public void update() {
		if (m_oCurrentCamera == null) {
			return;
		}
		m_oCurrentCamera.update();

		m_fTransitionTimer += Time.deltaTime;
		follow(m_fTransitionTime > 0 ? Mathf.Clamp01(m_fTransitionTimer / m_fTransitionTime) : 1);

		if (m_fRumbleTimer < m_fRumbleTime) {
			m_fRumbleTimer += Time.deltaTime;
			Transform oTransform = m_oCamera.transform;
			float fIntensity = m_fRumbleIntensity * Mathf.Clamp01(1 - m_fRumbleTimer / m_fRumbleTime);
			// follow rewrites the position every frame, so the shake never builds up. An intensity
			// of 1 over 0.5 s gives 0.5 at 0.25 s.
			oTransform.position += (oTransform.right * Random.Range(-1f, 1f) + oTransform.up * Random.Range(-1f, 1f)) * fIntensity;
		}
	}

	// the 3D camera from where it was towards the current GameCamera (_fT = 1: on it)
	private void follow(float _fT) {
		// Smoothstep easing: 0.25 becomes 0.156, while 0.5 stays 0.5.
		_fT = _fT * _fT * (3 - 2 * _fT);
		Transform oTarget = m_oCurrentCamera.transform;
		Transform oTransform = m_oCamera.transform;
		oTransform.position = Vector3.Lerp(m_vFromPosition, oTarget.position, _fT);
		oTransform.rotation = Quaternion.Slerp(m_qFromRotation, oTarget.rotation, _fT);
		m_oCamera.fieldOfView = Mathf.Lerp(m_fFromFov, m_oCurrentCamera.fov, _fT);
	}

	public void rumble(float _fIntensity, float _fTime) {
		m_fRumbleIntensity = _fIntensity;
		m_fRumbleTime = _fTime;
		m_fRumbleTimer = 0;
	}
}
