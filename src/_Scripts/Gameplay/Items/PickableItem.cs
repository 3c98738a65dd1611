using UnityEngine;

//this component is attached to the pickable version of the new item

public class PickableItem : MonoBehaviour 
{
	public GameObject m_oPrefab;
	
	public void justPicked()
	{
		// Deactivated rather than destroyed, so this object and its m_oPrefab reference remain
		// available.
		gameObject.SetActive(false);
	}
}
