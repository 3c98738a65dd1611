/*
 * Base item component whose update hook reports true unless a subclass overrides it.
 */
using UnityEngine;

[System.Serializable]
public class Item : MonoBehaviour
{
	public virtual bool update()
	{
		return true;
	}
}
