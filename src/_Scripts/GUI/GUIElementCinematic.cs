/*
 * Runs a timed cinematic as a selectable element. On "onSelect" it restarts its legacy Animations
 * from "start", then hands selection to m_oElementAfterCinematic on accept after m_fNoSkipTime, or
 * once m_fCinematicTime passes.
 */
using UnityEngine;

public class GUIElementCinematic : GUIElement
{
    public float m_fTimer;
    public float m_fCinematicTime = 5f;
    public float m_fNoSkipTime = 1f;
    public GUIElement m_oElementAfterCinematic;
    public Animation[] m_oAnimations;

    private void exit()
    {
        m_oParent.changeElement(m_oElementAfterCinematic);
    }

    /// <summary>
    /// Left empty, so this element never acts as director.
    /// </summary>
    public override void update()
    {

    }

    public override void updateEventsRecursive()
    {
        base.updateEventsRecursive();

        m_fTimer += Time.deltaTime;
        if (m_fTimer > m_fNoSkipTime)
        {
            m_bEnableEvents = true;

            if (MyInputManager.hasAccepted() || m_fTimer > m_fCinematicTime)
            {
                exit();
            }
        }
    }

    public override void play(string _sName)
    {
        // Every other name, including "idle" sent by a parent, is ignored.
        if (_sName == "onSelect")
        {
            base.play(_sName);
            m_fTimer = 0f;
            for (int i = 0; i < m_oAnimations.Length; i++)
            {
                m_oAnimations[i].Play("start");
                m_oAnimations[i].Rewind("start");
            }
        }
    }
}
