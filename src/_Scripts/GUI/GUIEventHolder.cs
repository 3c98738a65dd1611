/*
 * Holds the input-to-event pairs for the GUIElement on the same object. update, called along the
 * selected chain, fires at most one pair per frame across all holders, using a static flag that
 * the director resets. touch and untouch fire tap-related pairs directly when the director's
 * raycast hits this object.
 */
using UnityEngine;
using System;

[Serializable]
public class GUIEventHolder : MonoBehaviour
{
    public static bool m_bEventPlayed = false;

    public GUIEventActivatorPair[] m_aoPairs = new GUIEventActivatorPair[0];
    public int m_iPairs = 0;    // visualization field
    private GUIElement m_oElement;

    private void Start()
    {
        m_oElement = gameObject.GetComponent<GUIElement>();
    }

    public bool hasActivator(eGUIEventActivator _iActivator)
    {
        for (int i = 0; i < m_aoPairs.Length; i++)
        {
            if (m_aoPairs[i].m_iActivator == _iActivator)
            {
                return true;
            }
        }
        return false;
    }

    public void update()
    {
        if (m_bEventPlayed)
        {
            return;
        }

        for (int j = 0; j < m_aoPairs.Length; j++)
        {
            // cancel option of glitch in hierarchy
            bool bCancel = false;
            // Walks down the selected chain. If any deeper holder listens for the same activator,
            // this one yields, so the most deeply selected handler wins: with Red on a menu and on
            // its selected submenu, only the submenu's Red fires.
            GUIElement oElement = m_oElement.m_oSelectedElement;
            while (oElement != null)
            {
                GUIEventHolder tHolder = oElement.m_oEventHolder;
                if (tHolder)
                {
                    if (tHolder.hasActivator(m_aoPairs[j].m_iActivator))
                    {
                        bCancel = true;
                        break;
                    }
                }

                oElement = oElement.m_oSelectedElement;
            }

            if (bCancel == false)
            {
                if (m_aoPairs[j].check(m_oElement))
                {
                    m_aoPairs[j].m_oEvent.play(m_oElement);
                    // Blocks every other holder for the rest of this frame.
                    m_bEventPlayed = true;
                    break;
                }
            }
        }
    }

    public void untouch()
    {
        for (int i = 0; i < m_aoPairs.Length; i++)
        {
            if (m_aoPairs[i].m_iActivator == eGUIEventActivator.Untouched)
            {
                m_aoPairs[i].m_oEvent.play(m_oElement);
            }

        }
    }

    /// <summary>
    /// Every matching pair fires, and the per-frame flag is neither checked nor set.
    /// </summary>
    public void touch()
    {
        for (int i = 0; i < m_aoPairs.Length; i++)
        {
            if (m_aoPairs[i].m_bTouch || m_aoPairs[i].m_iActivator == eGUIEventActivator.Touched)
            {
                m_aoPairs[i].m_oEvent.play(m_oElement);
            }
        }
    }
}
