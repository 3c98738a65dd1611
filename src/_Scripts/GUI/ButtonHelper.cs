/*
 * Shows a button or key prompt on a GUI element, using the material that fits the active input
 * device. Start checks the name of InputManager's active device. A keyboard gets the key material
 * chosen by m_iKey, and any other device gets the controller button material chosen by m_iButton.
 * All materials come from GUIManager.Instance. Update calls Start again every frame, so the icon
 * follows a device switch during play. In the editor, outside play mode, gizmo drawing previews
 * the controller button.
 */
using UnityEngine;
using InControl;

public class ButtonHelper : MonoBehaviour {
	
	public eButtonHelper m_iButton;
	public eKeyHelper m_iKey;
	public GUIElement m_oButton;
	
	private Material getMaterial (eButtonHelper _iButton) {
		switch (_iButton) {
		case eButtonHelper.Green:
			return GUIManager.Instance.m_oButtonGreen;
		case eButtonHelper.Blue:
			return GUIManager.Instance.m_oButtonBlue;
		case eButtonHelper.Yellow:
			return GUIManager.Instance.m_oButtonYellow;
		case eButtonHelper.Red:
			return GUIManager.Instance.m_oButtonRed;
		case eButtonHelper.RB:
			return GUIManager.Instance.m_oButtonRB;
		case eButtonHelper.LB:
			return GUIManager.Instance.m_oButtonLB;
		}
		
		// Any value not matched above falls back to the green button.
		return GUIManager.Instance.m_oButtonGreen;
	}
	
	private Material getMaterial (eKeyHelper _iKey) {
		switch (_iKey) {
		case eKeyHelper.Escape:
			return GUIManager.Instance.m_oKeyEscape;
		case eKeyHelper.Return:
			return GUIManager.Instance.m_oKeyReturn;
		case eKeyHelper.Number9:
			return GUIManager.Instance.m_oKeyNine;
		case eKeyHelper.Number0:
			return GUIManager.Instance.m_oKeyZero;
		case eKeyHelper.K:
			return GUIManager.Instance.m_oKeyK;
		case eKeyHelper.L:
			return GUIManager.Instance.m_oKeyL;

		}
		
		// Any value not matched above falls back to the Return key.
		return GUIManager.Instance.m_oKeyReturn;
	}
	
	// Use this for initialization
	void Start () {
		// The only keyboard test is whether the device name contains "Keyboard"; every other
		// device counts as a controller.
		if (InputManager.ActiveDevice.Name.Contains ("Keyboard")) {
			m_oButton.setMaterial (getMaterial (m_iKey));
		}
		else {
			m_oButton.setMaterial (getMaterial (m_iButton));
		}
	}
	
	void Update () {
		// Running Start every frame lets the icon change as soon as the player switches device.
		Start ();
	}
	
	void OnDrawGizmos () {
		if (!Application.isPlaying) {
			m_oButton.setMaterial (getMaterial (m_iButton));
		}
	}
}
