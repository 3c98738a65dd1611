/*
 * Holds one menu action and its sound, run by GUIEventHolder for the element that owns it.
 * Depending on m_iType, it moves selection to a directional neighbour, gives m_oElement to the
 * selecting ancestor one, two or three levels up, or fires a GameEvent. The sound plays only when
 * an action actually took place.
 */
using UnityEngine;
using System;

[Serializable]
public class GUIEvent
{
    public eGUIEventType m_iType;
    public GUIElement m_oElement;
    public GameEvent m_oGameEvent;
    public eGUIEventSound m_iSound;

    public void play(GUIElement _oElement)
    {
        bool bSoundCondition = false;
        switch (m_iType)
        {
            case eGUIEventType.ChangeElementAuto:
                {
                    // Null when no sibling lies in the input direction, in which case nothing
                    // changes and no sound plays.
                    GUIElement oElement = _oElement.getChangedElementAuto();
                    if (oElement != null)
                    {
                        _oElement.m_oParent.changeElement(oElement);
                        bSoundCondition = true;
                    }
                }
                break;
            case eGUIEventType.ChangeSelected:
                {
                    // A target with selection disabled is skipped silently. The ancestor chain
                    // must exist up to the level each case uses.
                    if (m_oElement.m_bEnableSelection)
                    {
                        _oElement.m_oParent.changeElement(m_oElement);
                        bSoundCondition = true;
                    }
                }
                break;
            case eGUIEventType.ChangeSelectedParent:
                {
                    if (m_oElement.m_bEnableSelection)
                    {
                        _oElement.m_oParent.m_oParent.changeElement(m_oElement);
                        bSoundCondition = true;
                    }
                }
                break;
            case eGUIEventType.ChangeSelectedParent2:
                {
                    if (m_oElement.m_bEnableSelection)
                    {
                        _oElement.m_oParent.m_oParent.m_oParent.changeElement(m_oElement);
                        bSoundCondition = true;
                    }
                }
                break;
            case eGUIEventType.DoGameEvent:
                // A game event always counts as done, so its sound always plays.
                m_oGameEvent.play(null, 0f);
                bSoundCondition = true;
                break;
        }

        if (bSoundCondition)
        {
            // Sound values without a case here play nothing.
            switch (m_iSound)
            {
                case eGUIEventSound.Change:
                    {
                        AudioManager.playMenuChange();
                    }
                    break;
                case eGUIEventSound.Accept:
                    {
                        AudioManager.playMenuSelect();
                    }
                    break;
                case eGUIEventSound.Cancel:
                    {
                        AudioManager.playMenuCancel();
                    }
                    break;
                case eGUIEventSound.Special:
                    {
                        AudioManager.playMenuSpecial();
                    }
                    break;
            }
        }
    }
}
