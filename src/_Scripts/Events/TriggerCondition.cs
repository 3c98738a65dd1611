/*
 * Tests one requirement against the actor that entered a Trigger: HasItem asks the actor's
 * ItemPicker for the named object, IsColoured asks its Player about a colour. Any other condition
 * type counts as unfulfilled.
 */
using System;
using UnityEngine;

[Serializable]
public class TriggerCondition
{

    public eCondition m_iType;
    public GameObject m_oGameObject;
    public eColor m_iColor = eColor.None;

    public bool isFullfilled(GameObject actor)
    {
        switch (m_iType)
        {
            case eCondition.HasItem:
                ItemPicker itemPicker = actor.GetComponent<ItemPicker>();
                return itemPicker.has(m_oGameObject.name);
            case eCondition.IsColoured:
                Player player = actor.GetComponent<Player>();
                return player.isColor(m_iColor);
        }

        return false;
    }


}
