/*
 * A virtual on-screen stick. A finger that begins inside the start zone is tracked by its id, and
 * its press point becomes the button centre. Each frame its offset from that centre, divided by
 * the button radius and capped at length 1, is published as direction. Update owns the finger and
 * direction state. OnGUI reads that state to fade a texture in while a finger is tracked and out
 * afterwards, and OnDrawGizmos shows the zones.
 */
using UnityEngine;

public class TouchButton : MonoBehaviour
{
	public bool m_bFollowFinger = false;

	private Vector2 m_vScreenCenter = Vector2.zero;
	public Rect m_oStartRelativeZone;
	public Rect m_oSwipeRelativeZone;

	/// <summary>
	/// -1 means no finger is tracked; only then can a new touch take the button.
	/// </summary>
	public int m_iFingerID = -1;

	public Vector2 direction
	{
		get;
		private set;
	}

	private float m_fButtonRadius;
	private float m_fButtonExternRadius;
	private float m_fButtonDrawRadius;
	private Vector2 m_vButtonCenter = Vector2.zero;

	private Rect m_oStartRect = new Rect();
	private Rect m_oSwipeRect = new Rect();

	public float m_fAlphaSpeed = 1.0f;
	private float m_fAlphaAmount = 0.0f;

	public float m_fButtonRadiusCentimeters = 2.0f;
	public float m_fButtonExternRadiusCentimeters = 2.0f;
	public float m_fButtonDrawRadiusCentimeters = 2.0f;

	public bool m_bEnabled = true;

	public bool m_bInverted = false;

	public Texture texture;

	void Start()
	{
		transform.position = Vector3.zero;

		// Zones and radii are converted to pixels once here; the three radii all use the width
		// conversion.
		m_oStartRect.x = UnityUtils.getConvertedWidth(m_oStartRelativeZone.x);
		m_oStartRect.y = UnityUtils.getConvertedHeight(m_oStartRelativeZone.y);
		m_oStartRect.width = UnityUtils.getConvertedWidth(m_oStartRelativeZone.width);
		m_oStartRect.height = UnityUtils.getConvertedHeight(m_oStartRelativeZone.height);

		m_oSwipeRect.x = UnityUtils.getConvertedWidth(m_oSwipeRelativeZone.x);
		m_oSwipeRect.y = UnityUtils.getConvertedHeight(m_oSwipeRelativeZone.y);
		m_oSwipeRect.width = UnityUtils.getConvertedWidth(m_oSwipeRelativeZone.width);
		m_oSwipeRect.height = UnityUtils.getConvertedHeight(m_oSwipeRelativeZone.height);

		m_fButtonRadius = UnityUtils.centimetersToPixelsWidth(m_fButtonRadiusCentimeters);
		m_fButtonExternRadius = UnityUtils.centimetersToPixelsWidth(m_fButtonExternRadiusCentimeters);
		m_fButtonDrawRadius = UnityUtils.centimetersToPixelsWidth(m_fButtonDrawRadiusCentimeters);
	}

	void Update()
	{
		if (!m_bEnabled)
			return;

		Touch[] aoTouches = Input.touches;

		bool bIsFingerStillTouchingButton = false;
		for (int i = 0; i < aoTouches.Length; ++i)
		{
			if (aoTouches[i].fingerId == m_iFingerID)
			{
				// Still into the zone?
				if (m_oSwipeRect.Contains(aoTouches[i].position))
				{
					bIsFingerStillTouchingButton = true;

					// Points from the touch toward the centre, the opposite of the published
					// direction.
					Vector2 vDirection = m_vButtonCenter - new Vector2(aoTouches[i].position.x, aoTouches[i].position.y);
					float fMagnitude = vDirection.magnitude;

					if (fMagnitude > m_fButtonRadius)
					{
						if (m_bFollowFinger)
						{
							// Drags the centre so the finger sits exactly one radius away. With
							// radius 100, centre (200,200) and touch (350,200), vDirection is
							// (-150,0), the new centre is (250,200) and direction becomes (1,0).
							m_vButtonCenter = aoTouches[i].position + (vDirection.normalized * m_fButtonRadius);
						}
						else if (fMagnitude > m_fButtonExternRadius)
						{
							// Without follow mode, passing the outer radius releases the finger;
							// between the two radii the direction is only capped at length 1.
							bIsFingerStillTouchingButton = false;
						}

					}

					if (bIsFingerStillTouchingButton)
					{
						if (m_bInverted)
						{
							direction = (aoTouches[i].position - m_vButtonCenter) / (-m_fButtonRadius);
						}
						else
						{
							// With radius 100, centre (200,200) and touch (250,200), direction is
							// (0.5,0); m_bInverted flips it to (-0.5,0).
							direction = (aoTouches[i].position - m_vButtonCenter) / m_fButtonRadius;
						}
						if (direction.SqrMagnitude() > 1.0f)
						{
							direction = direction.normalized;
						}
					}
				}
				break;
			}
			else if (m_iFingerID == -1 && aoTouches[i].phase == TouchPhase.Began
				&& m_oStartRect.Contains(aoTouches[i].position))
			{
				// A newly claimed finger sets only the centre; direction is computed from the next
				// frame on.
				m_iFingerID = aoTouches[i].fingerId;
				m_vButtonCenter = aoTouches[i].position;
				bIsFingerStillTouchingButton = true;
				break;
			}
		}

		// Reached when the tracked finger lifted, left the swipe zone or passed the outer radius,
		// and when no touch claimed the button.
		if (!bIsFingerStillTouchingButton)
		{
			m_iFingerID = -1;
			direction = Vector2.zero;
		}
	}

	void OnGUI()
	{
		if (!m_bEnabled)
			return;

		// the alpha moves once a frame, at the repaint
		float fDeltaTime = Event.current.type == EventType.Repaint ? Time.deltaTime : 0f;
		if (m_iFingerID != -1)
		{
			// Fades in at m_fAlphaSpeed per second; a speed of 2 reaches full opacity in half a
			// second.
			m_fAlphaAmount += m_fAlphaSpeed * fDeltaTime;

			if (m_fAlphaAmount > 1.0f)
				m_fAlphaAmount = 1.0f;
		}
		else
		{
			m_fAlphaAmount -= m_fAlphaSpeed * fDeltaTime;

			if (m_fAlphaAmount < 0.0f)
				m_fAlphaAmount = 0.0f;
		}

		// drawn while it fades out too
		Color oOldColor = GUI.color;

		Color oNewColor = Color.white;
		oNewColor.a = m_fAlphaAmount;
		GUI.color = oNewColor;

		// Touch positions have their origin at the bottom left and GUI at the top left, so y is
		// flipped with Screen.height.
		GUI.DrawTexture(new Rect(m_vButtonCenter.x - m_fButtonDrawRadius, Screen.height - (m_vButtonCenter.y + m_fButtonDrawRadius), m_fButtonDrawRadius * 2.0f, m_fButtonDrawRadius * 2.0f), texture);

		// Restores the colour so later GUI drawing is not tinted.
		GUI.color = oOldColor;
	}

	void OnDrawGizmos()
	{
		UnityUtils.draw2DRectangleGizmo(m_oStartRect, Color.white);
		UnityUtils.draw2DRectangleGizmo(m_oSwipeRect, Color.red);

		// A vertical line from the button centre 100 pixels up, at depth 1 in front of the
		// CameraManager camera.
		Vector3 v1 = new Vector3(m_vButtonCenter.x, m_vButtonCenter.y, 1);
		Vector3 v2 = new Vector3(m_vButtonCenter.x, m_vButtonCenter.y + 100, 1);

		Camera oCam = CameraManager.Instance.m_oCamera;
		v1 = oCam.ScreenToWorldPoint(v1);
		v2 = oCam.ScreenToWorldPoint(v2);

		Gizmos.DrawLine(v1, v2);
	}
}
