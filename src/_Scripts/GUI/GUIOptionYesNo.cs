public class GUIOptionYesNo : GUIOption
{
	public bool m_bYes;

	public void initialize(bool _bYes)
	{
		m_bYes = _bYes;
		showValue();
	}

	// either direction flips it: each change is one toggle
	protected override bool change(int _iDirection)
	{
		m_bYes = !m_bYes;
		m_bChanged = true;
		return true;
	}

	protected override string getText()
	{
		return m_bYes ? "YES" : "NO";
	}
}
