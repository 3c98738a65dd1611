/*
 * Shows one of two looks: play writes the second entry of m_aoMaterials and m_aoLightMaterials
 * into renderer slots 1 and 2, stop writes the first. With a collider, either one also has the
 * collider's Player play a touch animation at the console; Awake passes null, so it only sets the
 * look.
 */
using UnityEngine;

public class TwoStateConsole : TriggerableElement
{
	
	public MeshRenderer m_oMeshRenderer;

	public Material[] m_aoMaterials = new Material[2];
	public Material[] m_aoLightMaterials = new Material[2];
	
	private void Awake()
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

	private void playerAnim(Collider _oCollider)
	{
		Player oPlayer = _oCollider.gameObject.getComponentInHierarchySmartly<Player>();
		if (oPlayer!=null)
		{
			oPlayer.playTouchAnim(transform.position, false);
		}
	}
	
	public override void play(Collider _oCollider)
	{		
		// Renderer.materials returns a copy, so the edited array must be assigned back.
		Material[] mats= m_oMeshRenderer.materials;
		mats[1] = m_aoMaterials[1];
		mats[2] = m_aoLightMaterials[1];
		m_oMeshRenderer.materials = mats;
		if (_oCollider)
		{
			playerAnim(_oCollider);
		}
	}
	
	public override void stop(Collider _oCollider)
	{
		Material[] mats= m_oMeshRenderer.materials;
		mats[1] = m_aoMaterials[0];
		mats[2] = m_aoLightMaterials[0];
		m_oMeshRenderer.materials = mats;
		if (_oCollider)
		{
			playerAnim(_oCollider);
		}
	}
}
