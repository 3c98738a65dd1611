/*
 * A GUIOption holding a 0 to 1 value that left and right move in steps of m_fStep, shown as a
 * whole percentage.
 */
using UnityEngine;

public class GUIOptionSlider : GUIOption
{
	public float m_fValue;
	public float m_fStep = 0.1f;

	public void setValue(float _fValue)
	{
		m_fValue = Mathf.Clamp01(_fValue);
		showValue();
	}

	protected override bool change(int _iDirection)
	{
		// The value snaps to the step grid. Example: 0.34 with step 0.1 moved right gives 3.4 + 1
		// = 4.4, which rounds to 4, times 0.1 = 0.4.
		float fValue = Mathf.Clamp01(Mathf.Round(m_fValue / m_fStep + _iDirection) * m_fStep);
		if (fValue == m_fValue)
		{
			return false;
		}
		m_fValue = fValue;
		m_bChanged = true;
		return true;
	}

	protected override string getText()
	{
		return Mathf.RoundToInt(m_fValue * 100f).ToString() + "%";
	}
}
