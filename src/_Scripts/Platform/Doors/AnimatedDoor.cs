/*
 * onOff plays Open or Close with its sound, whichever is opposite to m_bON, then flips m_bON; a
 * door starting on jumps to its IdleOpen pose in Awake.
 */
using UnityEngine;

public class AnimatedDoor : TriggerableElement
{
	
	public Animation m_oAnimation;
	
	private void Awake()
	{
		if(m_bON)
			m_oAnimation.Play("IdleOpen");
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
		m_oAnimation.Play("Open");
		AudioManager.play("DoorLab_Open");
	}
	
	public override void stop(Collider _oCollider)
	{
		m_oAnimation.Play("Close");
		AudioManager.play("DoorLab_Close");
	}
}
