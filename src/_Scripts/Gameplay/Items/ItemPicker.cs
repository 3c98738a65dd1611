/*
 * Keeps track of what a carrier has picked up. Collectibles tagged "collectible" or
 * "miniCollectible" only change counters on StatePlay. Any other picked object is cloned, kept in
 * a list and parented to an attach point as the single visible current item. pick fills the list
 * and switches the current item, while has and substract look items up by GameObject name. update
 * has to be called from outside each frame; it ticks the current item's Item component and shows
 * and re-attaches the item again when it was hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemPicker : MonoBehaviour
{
	public GameObject m_oCurrentItem = null;
	public Transform m_oAttach;
	[HideInInspector]
	public List<GameObject> m_aoItems = new List<GameObject>();

	public float pickItemsDistance = 0.75f;

	/// <summary>
	/// Matches by exact GameObject name, so a clone of a prefab named "key" is found with "key"; an
	/// empty list gives false.
	/// </summary>
	public bool has(string _sItem)
	{
		for (int i = 0; i < m_aoItems.Count; ++i)
		{
			if (m_aoItems[i].name == _sItem)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// "fly" and "medal" only lower the StatePlay counters. Any other name destroys and removes the
	/// first held item with that name, and clears the current item if it was that one. An unknown
	/// name does nothing.
	/// </summary>
	public void substract(string _sItem)
	{
		if (_sItem == "fly")
		{
			StatePlay.Instance.addPickedFlies(-1);
		}
		if (_sItem == "medal")
		{
			StatePlay.Instance.addPickedLadyBugs(-1);
		}
		if (_sItem != "medal" && _sItem != "fly")
		{
			for (int i = 0; i < m_aoItems.Count; ++i)
			{
				if (m_aoItems[i].name == _sItem)
				{
					if (m_oCurrentItem == m_aoItems[i])
					{
						m_oCurrentItem = null;
					}
					Destroy(m_aoItems[i]);
					m_aoItems.RemoveAt(i);
					break;
				}
			}
		}
	}

	public void pick(GameObject _oItem)
	{
		if (_oItem.tag == "collectible")
		{
			AudioManager.play("Pick_Collectible", 1f, false, "sound", false);
			StatePlay.Instance.addPickedLadyBugs(1);
		}
		else if (_oItem.tag == "miniCollectible")
		{
			AudioManager.play("Pick_Fly", 1f, false, "sound", false);
			StatePlay.Instance.addPickedFlies(1);
		}
		else
		{
			GameObject oNewItem = (GameObject)Instantiate(_oItem);
			// Instantiate appends "(Clone)" to the name; copying the source name back is what lets
			// has and substract find the item by its original name.
			oNewItem.name = _oItem.name;
			m_aoItems.Add(oNewItem);

			// Only the newest item is shown: the previous one stays in the list but is hidden.
			if (m_oCurrentItem != null)
			{
				UnityUtils.makeVisible(m_oCurrentItem, false);
			}

			m_oCurrentItem = oNewItem;
			UnityUtils.attachTo(m_oCurrentItem.transform, m_oAttach, true, true);
			m_oCurrentItem.transform.localPosition = Vector3.zero;
			m_oCurrentItem.transform.localRotation = Quaternion.identity;

			AudioManager.play("Pick_Key", 1f, false, "sound", false);
		}
	}

	void OnTriggerEnter(Collider collider)
	{
	}

	public void update()
	{
		if (m_oCurrentItem)
		{
			Item oItem = m_oCurrentItem.GetComponent<Item>();
			if (oItem)
			{
				oItem.update();
			}

			// Ugly but someone resets it at some point (weapon)
			if (!UnityUtils.isVisible(m_oCurrentItem))
			{
				UnityUtils.makeVisible(m_oCurrentItem, true);
				UnityUtils.attachTo(m_oCurrentItem.transform, m_oAttach, true, true);
			}
		}
	}
}
