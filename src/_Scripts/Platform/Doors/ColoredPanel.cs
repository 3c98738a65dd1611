/*
 * Shows m_iOnColor or m_iOffColor on a ColoredObject, switching instantly: Start applies the
 * colour for m_bON, and onOff switches to the other colour and flips m_bON.
 */
using UnityEngine;

public class ColoredPanel : TriggerableElement
{
	
	public ColoredObject m_oColoredObject;
	
	public eColor m_iOnColor;
	public eColor m_iOffColor;
	
	private void Start()
	{
		if(m_bON)
			play(null);
		else 
			stop(null);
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
		m_oColoredObject.changeColor(m_iOnColor, 0);
	}
	
	public override void stop(Collider _oCollider)
	{
		m_oColoredObject.changeColor(m_iOffColor, 0);
	}
}
