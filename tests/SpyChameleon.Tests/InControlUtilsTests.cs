/*
 * Feeds simulated key, axis and mouse input through InControl and checks the one-frame edge
 * helpers of InControlUtils, and MyInputManager's trigger edge against the values stored by
 * backupInfo. The tests share the static s_oDevice, so each one calls attach first. hold resets
 * input before each update, so any key it does not list counts as released.
 */
using InControl;
using UnityEngine;
using Xunit;

public class InControlUtilsTests
{
	static InputDevice s_oDevice;

	static void attach()
	{
		InputManager.Setup();
		// Keyboard device read through SpyChameleonProfile's bindings.
		s_oDevice = new UnityInputDevice(new SpyChameleonProfile());
		InputManager.AttachDevice(s_oDevice);
	}

	// one InControl update with these keys held (SpyChameleonProfile's keyboard)
	static void hold(params KeyCode[] _aiKeys)
	{
		Engine.Reset();
		foreach (KeyCode iKey in _aiKeys) Input.SetKey(iKey, true);
		InputManager.Update();
	}

	[Fact]
	public void directionsFireOnceWhenTheyStart_fromStickOrDPad()
	{
		attach();

		hold(KeyCode.RightArrow);
		Assert.True(InControlUtils.justPressedRight(s_oDevice, true));
		Assert.True(InControlUtils.justPressedDirection(s_oDevice));
		Assert.False(InControlUtils.justPressedLeft(s_oDevice, true) || InControlUtils.justPressedUp(s_oDevice, true) || InControlUtils.justPressedDown(s_oDevice, true));
		// The arrow keys count only when the second argument is true.
		Assert.False(InControlUtils.justPressedRight(s_oDevice, false));

		hold(KeyCode.RightArrow);
		// A key still held from the last update is no longer a fresh press.
		Assert.False(InControlUtils.justPressedRight(s_oDevice, true) || InControlUtils.justPressedDirection(s_oDevice));

		hold(KeyCode.RightArrow, KeyCode.DownArrow);
		Assert.True(InControlUtils.justPressedDown(s_oDevice, true));
		// Down is new this update, while Right was already held.
		Assert.False(InControlUtils.justPressedRight(s_oDevice, true));

		// the pad that InputManager.Setup attaches: its right stick and d-pad
		InputDevice oPad = InputManager.Devices[0];
		hold();
		Input.SetAxis("joystick 1 analog 3", -1f);
		Input.SetAxis("joystick 1 analog 6", 1f);
		InputManager.Update();
		// Axis 3 at -1 counts as left only with false, and axis 6 at 1 counts as up only with
		// true.
		Assert.True(InControlUtils.justPressedLeft(oPad, false));
		Assert.False(InControlUtils.justPressedLeft(oPad, true));
		Assert.True(InControlUtils.justPressedUp(oPad, true));
		Assert.False(InControlUtils.justPressedUp(oPad, false));
	}

	[Fact]
	public void acceptSkipAndActionButtons()
	{
		attach();

		hold(KeyCode.Return);
		Assert.True(InControlUtils.hasAccepted(s_oDevice) && InControlUtils.hasSkipped(s_oDevice) && InControlUtils.justPressedAction(s_oDevice));
		hold(KeyCode.Return);
		Assert.False(InControlUtils.hasAccepted(s_oDevice) || InControlUtils.hasSkipped(s_oDevice) || InControlUtils.justPressedAction(s_oDevice));

		hold(KeyCode.Escape);
		Assert.True(InControlUtils.hasSkipped(s_oDevice) && InControlUtils.justPressedAction(s_oDevice));
		Assert.False(InControlUtils.hasAccepted(s_oDevice));

		hold(KeyCode.Space);
		Assert.True(InControlUtils.hasAccepted(s_oDevice) && InControlUtils.hasSkipped(s_oDevice));
		// Space accepts and skips but is not the action button; Alpha9 below is the reverse.
		Assert.False(InControlUtils.justPressedAction(s_oDevice));

		hold(KeyCode.Alpha9);
		Assert.True(InControlUtils.justPressedAction(s_oDevice));
		Assert.False(InControlUtils.hasAccepted(s_oDevice) || InControlUtils.hasSkipped(s_oDevice));

		hold();
		Input.SetMouseButton(0, true);
		// Mouse button 0 accepts only once released, with no InputManager.Update in between.
		Assert.False(InControlUtils.hasAccepted(s_oDevice));
		Input.SetMouseButton(0, false);
		Assert.True(InControlUtils.hasAccepted(s_oDevice));
		Assert.False(InControlUtils.hasSkipped(s_oDevice));
	}

	// MyInputManager: a trigger goes down when that same trigger was up at the last backupInfo
	[Fact]
	public void triggerDownAgainstTheSameTriggersLastValue()
	{
		Engine.Reset();
		MyInputManager.initialize();
		Input.SetAxis("LT_1", 1f);
		MyInputManager.backupInfo();
		Input.SetAxis("RT_1", 1f);
		// LT was already 1 at backupInfo, so it is not down; RT rose after it, so it is, through
		// both overloads.
		Assert.True(MyInputManager.getTriggerDown(1, "RT") && MyInputManager.getTriggerDown("RT"));
		Assert.False(MyInputManager.getTriggerDown(1, "LT") || MyInputManager.getTriggerDown("LT"));
	}
}
