using UnityEngine;

// the "NEW" badge of one line of the level completed screen
public class LevelCompletedNew : MonoBehaviour
{
	public Renderer m_oNewRenderer;
	public GUIAnimator m_oAnimator;

	private bool m_bNew;
	private bool m_bShown;
	private float m_fShowTime;

	// a new badge appears after the ones enabled before it; _fTotalTime: when the last one has finished appearing
	public void enable(bool _bNew, ref float _fTotalTime)
	{
		m_bNew = _bNew;
		m_bShown = false;
		if (_bNew)
		{
			StateLevelCompleted oState = StateLevelCompleted.Instance;
			m_fShowTime = Mathf.Max(_fTotalTime, oState.m_fNewAnimationStartTime);
			_fTotalTime = m_fShowTime + oState.m_fNewAnimationTime;
		}
	}

	public void update(float _fTimer)
	{
		if (!m_bNew || _fTimer < m_fShowTime)
		{
			return;
		}
		if (!m_bShown)
		{
			m_bShown = true;
			m_oNewRenderer.enabled = true;
			m_oAnimator.playAnim("enter");
			AudioManager.playMenuSpecial();
		}
		m_oAnimator.update();
	}
}
