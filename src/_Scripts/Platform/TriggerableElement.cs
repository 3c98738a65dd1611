/*
 * Base for switchable objects; m_bON holds the state and the empty virtuals are overridden by
 * subclasses.
 */
using UnityEngine;

public class TriggerableElement : MonoBehaviour
{
	
	public bool m_bON;
	
	public virtual void onOff(Collider _oCollider)
	{
		
	}
	
	public virtual void play(Collider _oCollider)
	{
	}
	
	public virtual void stop(Collider _oCollider)
	{
	}
}
