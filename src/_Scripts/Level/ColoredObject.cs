using UnityEngine;

// A surface of one of the game's colours; the player is camouflaged on it when it has the same colour
public class ColoredObject : MonoBehaviour
{
	public eColor m_iColor = eColor.None;
	public float m_fTransitionTime = 0.5f;

	// as UnityUtils.setColor(Material, eColor)
	private static readonly Color[] m_aoColors = { new Color(0f, 1f, 0f, 1f), new Color(0f, 0f, 1f, 1f), new Color(0.9f, 0.9f, 0f, 1f), new Color(1f, 0f, 0f, 1f), new Color(1f, 1f, 1f, 1f) };

	private Renderer[] m_aoRenderers;
	private Color m_oColor;
	private Color m_oFromColor;
	private Color m_oToColor;
	private float m_fTimer;
	private bool m_bChanging = false;

	void Awake()
	{
		m_aoRenderers = GetComponentsInChildren<Renderer>(true);
		m_oColor = m_iColor == eColor.None ? Color.white : m_aoColors[(int)m_iColor];
	}

	void Update()
	{
		if (m_bChanging) {
			m_fTimer += Time.deltaTime;
			updateColor();
		}
	}

	public bool matchColor(eColor _iColor)
	{
		return m_iColor == _iColor;
	}

	// _fTime: how long ago the change started
	public void changeColor(eColor _iColor, float _fTime)
	{
		m_iColor = _iColor;
		m_oFromColor = m_oColor;
		m_oToColor = m_aoColors[(int)_iColor];
		m_fTimer = _fTime;
		m_bChanging = true;
		updateColor();
	}

	private void updateColor()
	{
		float fProgress = m_fTransitionTime > 0 ? m_fTimer / m_fTransitionTime : 1;
		m_oColor = Color.Lerp(m_oFromColor, m_oToColor, fProgress);
		for (int i = 0; i < m_aoRenderers.Length; ++i) {
			m_aoRenderers[i].material.setColor(m_oColor);
		}
		m_bChanging = fProgress < 1;
	}
}
