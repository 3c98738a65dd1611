/*
 * initialize must run first so that both indices agree. While they differ, every accept sets
 * m_bChanged again, until m_iRealSelected is brought level with m_iSelected.
 */
using UnityEngine;
using InControl;

// left/right browse the options (m_iSelected); accept confirms the shown one (m_bChanged), the owner applies it as m_iRealSelected
public class GUIOptionList : GUIOption
{
	public string[] m_asOptions = new string[0];
	public int m_iSelected;
	public int m_iRealSelected;

	public void initialize(int _iIndex)
	{
		m_iSelected = _iIndex;
		m_iRealSelected = _iIndex;
		showValue();
	}

	public override void updateEventsRecursive()
	{
		base.updateEventsRecursive();

		if (m_bEnableEvents && m_iSelected != m_iRealSelected && InControlUtils.hasAccepted(InputManager.ActiveDevice))
		{
			m_bChanged = true;
			AudioManager.playMenuSelect();
		}
	}

	protected override bool change(int _iDirection)
	{
		// The index is clamped, not wrapped. Right on the last option returns false, so no sound
		// plays and the frame's event is not used up.
		int iSelected = Mathf.Clamp(m_iSelected + _iDirection, 0, m_asOptions.Length - 1);
		if (iSelected == m_iSelected)
		{
			return false;
		}
		m_iSelected = iSelected;
		return true;
	}

	protected override string getText()
	{
		return m_asOptions[m_iSelected];
	}
}
