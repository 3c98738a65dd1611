/*
 * Pauses or resumes a PathFollower: play clears the follower's m_bManualUpdate flag, stop sets it,
 * and onOff picks one by m_bON and then flips it.
 */
using UnityEngine;

public class MovingWall : TriggerableElement
{
	
	public PathFollower m_oPathFollower;
	
	private void Awake()
	{
	}
	
	public override void onOff(Collider _oCollider)
	{
		if (m_bON)
			stop(_oCollider);
		else
			play(_oCollider);
		
		m_bON = !m_bON;
	}
	
	public override void play(Collider _oCollider)
	{
		m_oPathFollower.m_bManualUpdate = false;
	}
	
	public override void stop(Collider _oCollider)
	{
		m_oPathFollower.m_bManualUpdate = true;
	}
}
