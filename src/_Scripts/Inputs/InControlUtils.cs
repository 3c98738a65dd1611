/*
 * Edge-triggered tests on an InControl device. Each direction helper compares a control's value
 * this frame with its last value, so a held stick or d-pad counts once, when it crosses the
 * threshold. The button helpers read WasPressed, which likewise fires once per press.
 */
using System;
using InControl;
using UnityEngine;

// MyInputManager's questions asked of an InControl device
public static class InControlUtils
{
	public static bool hasAccepted(InputDevice _oDevice)
	{
		// Passes on Action1, on Start, or on the left mouse button released this frame. The mouse
		// part does not depend on the device passed in.
		return _oDevice.Action1.WasPressed || _oDevice.GetControl(InputControlType.Start).WasPressed || Input.GetMouseButtonUp(0);
	}

	public static bool hasSkipped(InputDevice _oDevice)
	{
		// Unlike hasAccepted, this also takes Action2 and ignores the mouse.
		return _oDevice.GetControl(InputControlType.Start).WasPressed || _oDevice.Action1.WasPressed || _oDevice.Action2.WasPressed;
	}

	public static bool justPressedAction(InputDevice _oDevice)
	{
		return _oDevice.Action1.WasPressed || _oDevice.Action2.WasPressed || _oDevice.Action3.WasPressed || _oDevice.Action4.WasPressed;
	}

	public static bool justPressedDirection(InputDevice _oDevice)
	{
		// Passes on any direction past half deflection. A diagonal of (0.4, 0.4), magnitude about
		// 0.57, passes here although neither axis alone passes the right or up test.
		return justPressed(_oDevice, true, v => v.magnitude > 0.5f);
	}

	public static bool justPressedRight(InputDevice _oDevice, bool _bLeftStick)
	{
		return justPressed(_oDevice, _bLeftStick, v => v.x >= 0.5f);
	}

	public static bool justPressedLeft(InputDevice _oDevice, bool _bLeftStick)
	{
		return justPressed(_oDevice, _bLeftStick, v => v.x <= -0.5f);
	}

	public static bool justPressedUp(InputDevice _oDevice, bool _bLeftStick)
	{
		return justPressed(_oDevice, _bLeftStick, v => v.y >= 0.5f);
	}

	public static bool justPressedDown(InputDevice _oDevice, bool _bLeftStick)
	{
		return justPressed(_oDevice, _bLeftStick, v => v.y <= -0.5f);
	}

	// the left stick (or the d-pad), else the right stick, passes the test now and did not last frame
	static bool justPressed(InputDevice _oDevice, bool _bLeftStick, Func<Vector2, bool> _oTest)
	{
		InputControl oX = _oDevice.GetControl(_bLeftStick ? InputControlType.LeftStickX : InputControlType.RightStickX);
		InputControl oY = _oDevice.GetControl(_bLeftStick ? InputControlType.LeftStickY : InputControlType.RightStickY);
		// Edge test: the test failed on the last values and passes on the current ones. Example: x
		// going from 0.3 to 0.7 fires justPressedRight once, and holding 0.7 does not fire it
		// again.
		bool bStick = !_oTest(new Vector2(oX.LastValue, oY.LastValue)) && _oTest(new Vector2(oX.Value, oY.Value));
		if (!_bLeftStick) return bStick;
		// The d-pad's last state is rebuilt from its four buttons, each axis running from -1 to 1,
		// to compare against the current DPadVector.
		Vector2 vLastDPad = new Vector2(_oDevice.DPadRight.LastValue - _oDevice.DPadLeft.LastValue, _oDevice.DPadUp.LastValue - _oDevice.DPadDown.LastValue);
		return bStick || (!_oTest(vLastDPad) && _oTest(_oDevice.DPadVector));
	}
}
