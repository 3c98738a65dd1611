using UnityEngine;

// scales its object with GUIManager's mouse-over curves (time in seconds since the mouse came over / left)
public class MouseOverAnimation : MonoBehaviour
{
	public bool m_bMouseOver;	// set by the GUI director every frame the mouse is over

	private bool m_bLastMouseOver;
	private bool m_bAnimated;
	private float m_fTimer;
	private Vector3 m_vInitialScale;

	void Start()
	{
		m_vInitialScale = transform.localScale;
	}

	void Update()
	{
		if (m_bMouseOver != m_bLastMouseOver)
		{
			m_bLastMouseOver = m_bMouseOver;
			m_bAnimated = true;
			m_fTimer = 0f;
		}
		m_bMouseOver = false;

		if (m_bAnimated)
		{
			m_fTimer += Time.deltaTime;
			AnimationCurve oCurve = m_bLastMouseOver ? GUIManager.Instance.m_oMouseOverInCurve : GUIManager.Instance.m_oMouseOverOutCurve;
			transform.localScale = m_vInitialScale * oCurve.Evaluate(m_fTimer);
		}
	}
}
