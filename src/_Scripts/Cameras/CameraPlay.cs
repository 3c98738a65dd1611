using UnityEngine;

public class CameraPlay : GameCamera {
	public float showLevelTime = 3f;            // the scene's pose of CameraPlay is the level overview
	public float m_fToPlayerTime = 1f;
	public float m_fDistance = 12f;             // from the followed point, along the view
	public float m_fFollowSpeed = 3f;
	public float m_fAttractorRadius = 6f;       // attractors nearer the player than this pull the view
	public float m_fAttractorPull = 0.5f;
	public float m_fSpottedDistance = 6f;
	public float m_fSpottedTime = 0.5f;
	public float m_fSpottedOffset = 0.2f;       // screen heights the spotted player sits off the centre
	public float m_fCreditsEndSpeed = 2f;

	[HideInInspector]
	public eCameraPlayState m_iState = eCameraPlayState.Play;

	private float m_fTimer;
	private Vector3 m_vFromPosition;
	private Vector3 m_vSpottedPosition;

	private CameraPlay() { }

	private static CameraPlay instance = null;
	public static CameraPlay Instance {
		get {
			if (instance == null) {
				instance = GameObject.Find("CameraPlay").GetComponent<CameraPlay>();
			}
			return instance;
		}
	}

	private void setState(eCameraPlayState _iState) {
		m_iState = _iState;
		m_fTimer = 0;
		m_vFromPosition = transform.position;
	}

	public void showLevel() {
		setState(eCameraPlayState.ShowLevel);
	}

	public void startLevel() {
		setState(eCameraPlayState.ToPlayer);
	}

	public void spotted() {
		Player oPlayer = StateSpotted.Instance.getSpottedPlayer();
		Camera oCamera = CameraManager.Instance.m_oCamera;

		// the cinematic takes the half of the screen the player is not in
		bool bUp = oCamera.WorldToViewportPoint(oPlayer.position).y < 0.5f;
		CinematicManager.Instance.setUpDown(bUp);
		StateSpotted.Instance.setUpDown(bUp);

		float fScreenHeight = 2f * m_fSpottedDistance * Mathf.Tan(oCamera.fieldOfView * 0.5f * Mathf.Deg2Rad);
		m_vSpottedPosition = oPlayer.position - transform.forward * m_fSpottedDistance + transform.up * ((bUp ? 1f : -1f) * fScreenHeight * m_fSpottedOffset);
		setState(eCameraPlayState.Spotted);
	}

	public void endSpotted() {
		setState(eCameraPlayState.Play);
	}

	// the player's position, pulled towards the camera attractors near it
	private Vector3 getPlayPosition() {
		Vector3 vPlayer = PlayerManager.Instance.m_aoPlayers[0].position;
		Vector3 vFocus = vPlayer;
		CameraAttractor[] aoAttractors = LevelManager.Instance.m_aoCameraAttractors;
		for (int i = 0; i < aoAttractors.Length; ++i) {
			Vector3 vToAttractor = aoAttractors[i].transform.position - vPlayer;
			float fDistance = vToAttractor.magnitude;
			if (fDistance < m_fAttractorRadius) {
				vFocus += vToAttractor * (m_fAttractorPull * (1 - fDistance / m_fAttractorRadius));
			}
		}
		return vFocus - transform.forward * m_fDistance;
	}

	private static float smooth(float _fT) {
		_fT = Mathf.Clamp01(_fT);
		return _fT * _fT * (3 - 2 * _fT);
	}

	public override void update() {
		m_fTimer += Time.deltaTime;

		switch (m_iState) {
		case eCameraPlayState.ShowLevel:
			if (m_fTimer >= showLevelTime) { // as when the player skips the overview
				StateShowLevel.Instance.startLevel();
				startLevel();
				LevelManager.Instance.setAtTime(-StatePlay.Instance.readyTime);
			}
			break;

		case eCameraPlayState.ToPlayer:
			transform.position = Vector3.Lerp(m_vFromPosition, getPlayPosition(), smooth(m_fTimer / m_fToPlayerTime));
			if (m_fTimer >= m_fToPlayerTime) {
				setState(eCameraPlayState.Play);
			}
			break;

		case eCameraPlayState.Play:
			transform.position = Vector3.Lerp(transform.position, getPlayPosition(), Mathf.Clamp01(m_fFollowSpeed * Time.deltaTime));
			keepInScreen(PlayerManager.Instance.m_aoPlayers[0].position, m_fDistance);
			break;

		case eCameraPlayState.Spotted:
			transform.position = Vector3.Lerp(m_vFromPosition, m_vSpottedPosition, smooth(m_fTimer / m_fSpottedTime));
			break;

		case eCameraPlayState.CreditsEnd: // the closing shot: the camera draws away from the chameleon
			transform.position -= transform.forward * (m_fCreditsEndSpeed * Time.deltaTime);
			break;
		}
	}
}
