/*
 * Static input layer over Unity's Input axes and buttons for up to four pads, whose names are
 * built as base name plus "_" plus a 1-based pad index, such as "LeftHorizontal_2". Continuous
 * reads (getStick, getDPad, the triggers and the pressed checks) sample the axes directly. The
 * edge queries (getTriggerDown and the justPressed checks) compare the current value with the
 * snapshot in m_aoLastInfos. That snapshot is only refreshed by backupInfo, so initialize has to
 * run first, and backupInfo has to run after the frame's edge queries. Mouse and keyboard feed
 * hasAccepted, hasSkipped and hasTouch.
 */
using UnityEngine;

public class MyInputManager : MonoBehaviour
{
	/// <summary>
	/// Axis value at or above which a trigger counts as pressed.
	/// </summary>
	public static float m_fAxisPressed = 0.3f;
	public static Vector2 m_vTouchPosition;

	/// <summary>
	/// Scale applied to every stick reading; it stays 0 until initialize runs, so getStick returns
	/// zero vectors before that.
	/// </summary>
	private static float inverseStickMax;

	public static bool enableMobileSticks = true;

	/// <summary>
	/// One snapshot per pad, stored at slot pad index minus one; a pad index outside 1 to 4 throws
	/// IndexOutOfRangeException in every method that reads this array.
	/// </summary>
	public static InputInfo[] m_aoLastInfos = new InputInfo[4];

	public static bool ouyaSystemButton = false;

	/// <summary>
	/// A raw stick value equal to stickMax maps to full deflection 1.
	/// </summary>
	public static float stickMax = 0.8f;

	public static void initialize()
	{
		inverseStickMax = 1f / stickMax;
		for (int i = 0; i < 4; ++i)
		{
			// Every slot gets an InputInfo before backupInfo or the edge checks read it.
			m_aoLastInfos[i] = new InputInfo();
		}
	}

	public static float getTriggerValue(int _iIndex, string _sButton)
	{
		return Input.GetAxis(_sButton + "_" + _iIndex.ToString());
	}

	public static bool getTrigger(string _sButton)
	{
		// True when the trigger is held at or past m_fAxisPressed on any of the four pads.
		return (getTriggerValue(1, _sButton) >= m_fAxisPressed
			|| getTriggerValue(2, _sButton) >= m_fAxisPressed
			|| getTriggerValue(3, _sButton) >= m_fAxisPressed
			|| getTriggerValue(4, _sButton) >= m_fAxisPressed);
	}

	public static bool getTrigger(int _iIndex, string _sButton)
	{
		return getTriggerValue(_iIndex, _sButton) >= m_fAxisPressed;
	}

	// the trigger's value when backupInfo last ran
	private static float getLastTriggerValue(int _iIndex, string _sButton)
	{
		// Any name other than "RT" reads the stored LT value.
		return _sButton == "RT" ? m_aoLastInfos[_iIndex - 1].RT : m_aoLastInfos[_iIndex - 1].LT;
	}

	public static bool getTriggerDown(int _iIndex, string _sButton)
	{
		// Edge test: below the threshold at the last backupInfo and at or above it now. With
		// threshold 0.3, going from 0.1 to 0.4 is a press; going from 0.4 to 0.9 is not.
		return (getLastTriggerValue(_iIndex, _sButton) < m_fAxisPressed) && getTriggerValue(_iIndex, _sButton) >= m_fAxisPressed;
	}

	public static bool getTriggerDown(string _sButton)
	{
		return (getLastTriggerValue(1, _sButton) < m_fAxisPressed && getTriggerValue(1, _sButton) >= m_fAxisPressed)
			|| (getLastTriggerValue(2, _sButton) < m_fAxisPressed && getTriggerValue(2, _sButton) >= m_fAxisPressed)
			|| (getLastTriggerValue(3, _sButton) < m_fAxisPressed && getTriggerValue(3, _sButton) >= m_fAxisPressed)
			|| (getLastTriggerValue(4, _sButton) < m_fAxisPressed && getTriggerValue(4, _sButton) >= m_fAxisPressed);
	}

	public static Vector3 getStickV3(int _iIndex, bool _bLeft)
	{
		Vector2 v = getStick(_iIndex, _bLeft);
		// Stick y becomes world z, so the result lies in the XZ plane with y at 0.
		return new Vector3(v.x, 0, v.y);
	}

	public static Vector2 getDPad(int _iIndex)
	{
		Vector2 v = Vector3.zero;
		v.x = Input.GetAxis("DpadHorizontal_" + _iIndex.ToString());
		v.y = Input.GetAxis("DpadVertical_" + _iIndex.ToString());
		return v;
	}

	public static Vector2 getStick(int _iIndex, bool _bLeft, bool _bDPad = true)
	{
		Vector2 vInputDirection = Vector2.zero;
		if (_bLeft)
		{
			vInputDirection.x = Input.GetAxis("LeftHorizontal_" + _iIndex.ToString());
			vInputDirection.y = Input.GetAxis("LeftVertical_" + _iIndex.ToString());
			// Falls back to the d-pad only when the left stick reads exactly zero on both axes.
			if (_bDPad && vInputDirection.sqrMagnitude == 0)
			{
				vInputDirection.x = Input.GetAxis("DpadHorizontal_" + _iIndex.ToString());
				vInputDirection.y = Input.GetAxis("DpadVertical_" + _iIndex.ToString());
			}
		}
		else
		{
			vInputDirection.x = Input.GetAxis("RightHorizontal_" + _iIndex.ToString());
			vInputDirection.y = Input.GetAxis("RightVertical_" + _iIndex.ToString());
		}

		// Hack for xbox360, it is currently out of it's "length" 
		vInputDirection *= inverseStickMax;

		// With stickMax 0.8 the scale is 1.25: a raw (0.8, 0) becomes (1, 0), and a raw (0.6, 0.6)
		// becomes (0.75, 0.75), whose squared length 1.125 exceeds 1, so it is normalized to about
		// (0.707, 0.707).
		if (vInputDirection.SqrMagnitude() > 1.0f)
		{
			vInputDirection.Normalize();
		}

		return vInputDirection;
	}

	public static bool getButtonDown(string _sButton)
	{
		// Reads pad 1 only.
		return Input.GetButtonDown(_sButton + "_1");
	}

	public static string getOuyaButton(string _sButton)
	{
		// Swaps colour names: Blue gives Red, Red gives Yellow and Yellow gives Blue; Green and
		// any other name come back unchanged.
		switch (_sButton)
		{
			case "Green":
				return _sButton;
			case "Blue":
				return "Red";
			case "Red":
				return "Yellow";
			case "Yellow":
				return "Blue";
		}
		return _sButton;
	}

	public static bool getButtonDown(int _iIndex, string _sButton)
	{
		return Input.GetButtonDown(_sButton + "_" + _iIndex.ToString());
	}

	public static bool isMouseMoving()
	{
		// True when either the "mouse x" or the "mouse y" axis is not approximately zero this
		// frame.
		return (!UnityUtils.approximately(Input.GetAxis("mouse x"), 0) || !UnityUtils.approximately(Input.GetAxis("mouse y"), 0));
	}

	/*--------------------------------------------------------------------------------------------------------------------*/
	public static bool justPressedDirection(int _iIndex, bool _bLeftStick = true, bool _bDPad = true)
	{
		// A press is a magnitude that was below 0.5 at the last backupInfo and is above 0.5 now.
		// This is checked on the chosen stick or, for the left stick, also on the d-pad. The live
		// stick read uses the d-pad fallback, just as backupInfo did when it stored leftStick.
		if (_bLeftStick)
		{
			bool dpad = false;
			if (_bDPad)
			{ 
				dpad = m_aoLastInfos[_iIndex - 1].dpad.magnitude < 0.5f && getDPad(_iIndex).magnitude > 0.5f;
			}

			return (m_aoLastInfos[_iIndex - 1].leftStick.magnitude < 0.5f && getStick(_iIndex, true, true).magnitude > 0.5f)
					|| dpad;
		}
		else
			return (m_aoLastInfos[_iIndex - 1].rightStick.magnitude < 0.5f && getStick(_iIndex, false, true).magnitude > 0.5f);
	}

	/*--------------------------------------------------------------------------------------------------------------------*/
	public static bool justPressedRight(int _iIndex, bool _bLeftStick = true, bool _bDPad = true)
	{
		// Same edge rule applied to one axis: an x of 0.2 at the snapshot and 0.6 now counts as a
		// press. The Left, Up and Down variants mirror this with the axis or sign changed.
		if (_bLeftStick)
		{
			bool dpad = false;
			if (_bDPad)
			{ 
				dpad = m_aoLastInfos[_iIndex - 1].dpad.x < 0.5f && getDPad(_iIndex).x >= 0.5f;
			}

			return (m_aoLastInfos[_iIndex - 1].leftStick.x < 0.5f && getStick(_iIndex, true, true).x >= 0.5f)
					|| dpad;
		}
		else
			return (m_aoLastInfos[_iIndex - 1].rightStick.x < 0.5f && getStick(_iIndex, false, true).x >= 0.5f);
	}

	/*--------------------------------------------------------------------------------------------------------------------*/
	public static bool justPressedLeft(int _iIndex, bool _bLeftStick = true, bool _bDPad = true)
	{
		if (_bLeftStick)
		{
			bool dpad = false;
			if (_bDPad)
			{ 
				dpad = m_aoLastInfos[_iIndex - 1].dpad.x > -0.5f && getDPad(_iIndex).x <= -0.5f;
			}

			return (m_aoLastInfos[_iIndex - 1].leftStick.x > -0.5f && getStick(_iIndex, true, true).x <= -0.5f)
					|| dpad;
		}
		else
			return (m_aoLastInfos[_iIndex - 1].rightStick.x > -0.5f && getStick(_iIndex, false, true).x <= -0.5f);
	}

	/*--------------------------------------------------------------------------------------------------------------------*/
	public static bool justPressedUp(int _iIndex, bool _bLeftStick = true, bool _bDPad = true)
	{
		if (_bLeftStick)
		{
			bool dpad = false;
			if (_bDPad)
			{ 
				dpad = m_aoLastInfos[_iIndex - 1].dpad.y < 0.5f && getDPad(_iIndex).y >= 0.5f;
			}

			return (m_aoLastInfos[_iIndex - 1].leftStick.y < 0.5f && getStick(_iIndex, true, true).y >= 0.5f)
					|| dpad;
		}
		else
			return (m_aoLastInfos[_iIndex - 1].rightStick.y < 0.5f && getStick(_iIndex, false, true).y >= 0.5f);
	}

	/*--------------------------------------------------------------------------------------------------------------------*/
	public static bool justPressedDown(int _iIndex, bool _bLeftStick = true, bool _bDPad = true)
	{
		if (_bLeftStick)
		{
			bool dpad = false;
			if (_bDPad)
			{
				dpad = m_aoLastInfos[_iIndex - 1].dpad.y > -0.5f && getDPad(_iIndex).y <= -0.5f;
			}

			return (m_aoLastInfos[_iIndex - 1].leftStick.y > -0.5f && getStick(_iIndex, true, true).y <= -0.5f)
					|| dpad;
		}
		else
			return (m_aoLastInfos[_iIndex - 1].rightStick.y > -0.5f && getStick(_iIndex, false, true).y <= -0.5f);
	}

	/*--------------------------------------------------------------------------------------------------------------------*/
	public static bool pressedRight(int _iIndex, bool _bLeftStick = true, bool _bDPad = true)
	{
		// Level check without the snapshot: true on every frame the axis stays at or past 0.5.
		if (_bLeftStick)
		{
			bool dpad = false;
			if (_bDPad)
				dpad = getDPad(_iIndex).x >= 0.5f;
			return getStick(_iIndex, true, true).x >= 0.5f || dpad;
		}
		else
			return getStick(_iIndex, false, true).x >= 0.5f;
	}

	/*--------------------------------------------------------------------------------------------------------------------*/
	public static bool pressedLeft(int _iIndex, bool _bLeftStick = true, bool _bDPad = true)
	{
		if (_bLeftStick)
		{
			bool dpad = false;
			if (_bDPad)
				dpad = getDPad(_iIndex).x <= -0.5f;
			return getStick(_iIndex, true, true).x <= -0.5f || dpad;
		}
		else
			return getStick(_iIndex, false, true).x <= -0.5f;
	}

	/*--------------------------------------------------------------------------------------------------------------------*/
	public static bool pressedUp(int _iIndex, bool _bLeftStick = true, bool _bDPad = true)
	{
		if (_bLeftStick)
		{
			bool dpad = false;
			if (_bDPad)
				dpad = getDPad(_iIndex).y >= 0.5f;
			return getStick(_iIndex, true, true).y >= 0.5f || dpad;
		}
		else
			return getStick(_iIndex, false, true).y >= 0.5f;
	}

	/*--------------------------------------------------------------------------------------------------------------------*/
	public static bool pressedDown(int _iIndex, bool _bLeftStick = true, bool _bDPad = true)
	{
		if (_bLeftStick)
		{
			bool dpad = false;
			if (_bDPad)
				dpad = getDPad(_iIndex).y <= -0.5f;
			return getStick(_iIndex, true, true).y <= -0.5f || dpad;
		}
		else
			return getStick(_iIndex, false, true).y <= -0.5f;
	}

	/*--------------------------------------------------------------------------------------------------------------------*/
	public static void backupInfo()
	{
		// Reads through the same getStick, getDPad and getTriggerValue calls as the live checks,
		// so the scaling and the d-pad fallback match between the snapshot and the current value.
		for (int iIndex = 1; iIndex <= 4; ++iIndex)
		{
			m_aoLastInfos[iIndex - 1].leftStick = getStick(iIndex, true);
			m_aoLastInfos[iIndex - 1].rightStick = getStick(iIndex, false);
			m_aoLastInfos[iIndex - 1].dpad = getDPad(iIndex);
			m_aoLastInfos[iIndex - 1].LT = getTriggerValue(iIndex, "LT");
			m_aoLastInfos[iIndex - 1].RT = getTriggerValue(iIndex, "RT");
		}
	}

	/*--------------------------------------------------------------------------------------------------------------------*/
	public static bool hasSkipped()
	{
		// The Start buttons react on press, while Escape and Return react on release.
		return (Input.GetButtonDown("Start_1") || 
				Input.GetButtonDown("Start_2") || 
				Input.GetButtonDown("Start_3") ||
				Input.GetButtonDown("Start_4") ||
				Input.GetKeyUp(KeyCode.Escape) ||
				Input.GetKeyUp(KeyCode.Return));
	}

	/*--------------------------------------------------------------------------------------------------------------------*/
	public static bool hasAccepted()
	{
		// Pad Green and Start buttons react on press; mouse button 0, Return and Space react on
		// release.
		return (Input.GetButtonDown("Green_1") || 
				Input.GetButtonDown("Green_2") || 
				Input.GetButtonDown("Green_3") ||
				Input.GetButtonDown("Green_4") || 
				Input.GetButtonDown("Start_1") || 
				Input.GetButtonDown("Start_2") || 
				Input.GetButtonDown("Start_3") ||
				Input.GetButtonDown("Start_4") ||
				Input.GetMouseButtonUp(0) ||
				Input.GetKeyUp(KeyCode.Return) ||
				Input.GetKeyUp(KeyCode.Space));
	}

	public static void update()
	{
	}

	public static bool hasTouch(TouchPhase _iPhase)
	{
		// When OuyaSDK reports OUYA hardware, no touch is ever reported.
		if (OuyaSDK.IsOUYA())
		{
			return false;
		}

		// Phases are answered from mouse button 0. Began, Moved and Stationary also record the
		// mouse position in m_vTouchPosition, Ended leaves it as it was, and Canceled returns
		// false.
		if (_iPhase == TouchPhase.Began)
		{
			m_vTouchPosition = Input.mousePosition;
			return Input.GetMouseButtonDown(0);
		}
		else if (_iPhase == TouchPhase.Moved ||
			_iPhase == TouchPhase.Stationary)
		{
			m_vTouchPosition = Input.mousePosition;
			return Input.GetMouseButton(0);
		}
		else if (_iPhase == TouchPhase.Ended)
		{
			return Input.GetMouseButtonUp(0);
		}
		return false;
	}

}
