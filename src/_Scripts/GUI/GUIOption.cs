using UnityEngine;
using InControl;

// a GUIElement whose value left/right change while it is selected, shown on a child TextMesh
public abstract class GUIOption : GUIElement
{
	public bool m_bChanged;

	protected abstract bool change(int _iDirection);
	protected abstract string getText();

	public override void updateEventsRecursive()
	{
		base.updateEventsRecursive();

		// one GUI event a frame, as GUIEventHolder
		if (m_bEnableEvents && !GUIEventHolder.m_bEventPlayed)
		{
			InputDevice oDevice = InputManager.ActiveDevice;
			int iDirection = InControlUtils.justPressedRight(oDevice, true) ? 1 : (InControlUtils.justPressedLeft(oDevice, true) ? -1 : 0);
			if (iDirection != 0 && change(iDirection))
			{
				GUIEventHolder.m_bEventPlayed = true;
				AudioManager.playMenuChange();
			}
		}
		showValue();
	}

	protected void showValue()
	{
		GetComponentInChildren<TextMesh>().text = getText();
	}
}
