/*
 * Binds an input activator to a GUIEvent. check reports whether that input was pressed this frame
 * on the active InControl device, and m_bTouch also lets GUIEventHolder.touch fire the event when
 * the object is tapped.
 */
using UnityEngine;
using System;

[Serializable]
public class GUIEventActivatorPair
{
    public eGUIEventActivator m_iActivator;
    public bool m_bTouch;
    public GUIEvent m_oEvent;

    public GUIEventActivatorPair()
    {
        // Ensures m_oEvent is non-null for every newly constructed pair.
        m_oEvent = new GUIEvent();
    }

    public bool check(GUIElement _oElement)
    {
        switch (m_iActivator)
        {
            case eGUIEventActivator.AnyDirection:
                return InControlUtils.justPressedDirection(InControl.InputManager.ActiveDevice);
            case eGUIEventActivator.Right:
                return InControlUtils.justPressedRight(InControl.InputManager.ActiveDevice, true);
            case eGUIEventActivator.Left:
                return InControlUtils.justPressedLeft(InControl.InputManager.ActiveDevice, true);
            case eGUIEventActivator.Up:
                return InControlUtils.justPressedUp(InControl.InputManager.ActiveDevice, true);
            case eGUIEventActivator.Down:
                return InControlUtils.justPressedDown(InControl.InputManager.ActiveDevice, true);
            case eGUIEventActivator.Green:
                // Green, Red and Blue map to Action1, Action2 and Action3; AnyColorButton also
                // accepts Action4.
                return InControl.InputManager.ActiveDevice.Action1.WasPressed;
            case eGUIEventActivator.Blue:
                return InControl.InputManager.ActiveDevice.Action3.WasPressed;
            case eGUIEventActivator.Red:
                return InControl.InputManager.ActiveDevice.Action2.WasPressed;
            case eGUIEventActivator.Previous:
                return InControl.InputManager.ActiveDevice.LeftBumper.WasPressed;
            case eGUIEventActivator.Next:
                return InControl.InputManager.ActiveDevice.RightBumper.WasPressed;
            case eGUIEventActivator.AnyColorButton:
                return InControl.InputManager.ActiveDevice.Action1.WasPressed || InControl.InputManager.ActiveDevice.Action2.WasPressed || InControl.InputManager.ActiveDevice.Action3.WasPressed || InControl.InputManager.ActiveDevice.Action4.WasPressed;
        }
        // Activators without a case, such as Touched and Untouched, never fire here;
        // GUIEventHolder handles those in touch and untouch.
        return false;
    }
}
