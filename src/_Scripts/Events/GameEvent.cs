/*
 * Performs one configurable scene action: play switches on m_iType and reads only the fields that
 * type uses, getRollback builds a GameEvent that undoes it, and playAt re-syncs an event
 * (re-applying ChangeColor) when a looping Trigger timeline jumps to a given time. Trigger plays
 * these events and hands their undo events to CheckpointManager.
 */
#define DEBUG

using System;
using UnityEngine;
using System.Reflection;

[System.Serializable]
public class GameEvent
{

	/// <summary>
	/// Generic slots read according to m_iType; m_bBool, for instance, is the active state for
	/// ActivateObject but pick versus remove for AddItem.
	/// </summary>
	public eGameEvent m_iType;
	public GameObject m_oGameObject;
	public AudioClip m_oSound;
	public bool m_bBool;
	public bool m_bBool2;
	public Animation m_oAnimation;
	public Transform m_oTransform;
	public Component m_oComponent;
	public string m_sName;
	public string m_sName2;
	public int m_iInt;
	public float m_fFloat;
	public float m_fFloat2;
	public eColor m_iColor = eColor.None;
	public Material m_oMaterial;
	/// <summary>
	/// Timeline state: m_fTime is when the event fires within its Trigger's cycle, and m_bPlayed
	/// marks it as fired in the current cycle.
	/// </summary>
	public bool m_bPlayed;
	public bool m_bEnableRollback = true;
	public float m_fTime;
	
	public void play(Collider collider, float _fTime = 0)
	{
		switch (m_iType)
		{
			case eGameEvent.None:
				break;
			case eGameEvent.ActivateObject:
				m_oGameObject.setActiveAll(m_bBool);
				break;
			case eGameEvent.ActivateComponent:
				MonoBehaviour mb = (MonoBehaviour) m_oComponent;
				if (m_bBool2)
					mb.enabled = !mb.enabled;
				else
					mb.enabled = m_bBool;
				break;
			case eGameEvent.PlayAnimation:
				if (Mathf.Approximately(m_fFloat, 0))
					m_oAnimation.Play(m_sName);
				else
					m_oAnimation.CrossFade(m_sName, m_fFloat);
				break;
			case eGameEvent.PlayParticles:
				break;
			case eGameEvent.AddItem:
				// Needs a non-null collider whose object carries an ItemPicker; m_bBool true picks
				// the object up, false removes it by name.
				ItemPicker itemPicker = collider.gameObject.GetComponent<ItemPicker>();
				if (m_bBool)
					itemPicker.pick(m_oGameObject);
				else
					itemPicker.substract(m_oGameObject.name);
				break;
			case eGameEvent.ActivateCheckpoint:
				CheckpointManager.Instance.activateCheckpoint(m_oGameObject);
				break;
			case eGameEvent.PlaySound:
				if (m_sName.isNullOrEmpty())
					AudioManager.play(m_oSound.name);
				else
					AudioManager.play(m_sName);
				break;
			case eGameEvent.ChangeColor:
				ColoredObject coloredObject = (ColoredObject) m_oComponent;
				coloredObject.changeColor(m_iColor, _fTime);
				break;
			case eGameEvent.CallMethod:
				Type type = m_oComponent.GetType();
				// GetMethod(string) sees public methods only; an unknown name leaves method null
				// and the next line throws.
				MethodInfo method = type.GetMethod(m_sName);
				ParameterInfo[] methodParams = method.GetParameters();
				// A method with exactly one Collider parameter receives the triggering collider;
				// any other signature is called with no arguments.
				if (methodParams.Length == 1 && methodParams[0].ParameterType == typeof(Collider))
				{
					object[] parameters = new object[1]{collider};
					method.Invoke(m_oComponent, parameters);
				}
				else
					method.Invoke(m_oComponent, null);
				break;
			case eGameEvent.InstanceObject:
				if (m_bBool)
					GameObject.Instantiate(m_oGameObject, m_oTransform.position, m_oTransform.rotation);
				break;
			case eGameEvent.CameraRumble:
				CameraManager.Instance.rumble(m_fFloat, m_fFloat2);
				break;
			case eGameEvent.ChangeMaterial:
				m_oGameObject.setMaterial(m_oMaterial, m_iInt);
				break;
		}
	}

	/// <summary>
	/// Returns the inverse event or null: flags are negated (a toggle stays a toggle, which undoes
	/// itself), PlayAnimation returns to the default clip, and CallMethod calls m_sName2. Types
	/// with no case, or only a break, yield an all-default GameEvent.
	/// </summary>
	public GameEvent getRollback()
	{
		GameEvent rollback = new GameEvent();
		switch (m_iType)
		{
			case eGameEvent.None:
				return null;
			case eGameEvent.ActivateObject:
				rollback.m_iType = m_iType;
				rollback.m_oGameObject = m_oGameObject;
				rollback.m_bBool = !m_bBool;
				break;
			case eGameEvent.ActivateComponent:
				rollback.m_iType = m_iType;
				rollback.m_oComponent = m_oComponent;
				rollback.m_bBool = !m_bBool;
				rollback.m_bBool2 = m_bBool2;
				break;
			case eGameEvent.PlayAnimation:
				rollback.m_iType = m_iType;
				rollback.m_oAnimation = m_oAnimation;
				rollback.m_sName = m_oAnimation.clip.name;
				break;
			case eGameEvent.PlayParticles:
				return null;
			case eGameEvent.AddItem:
				rollback.m_iType = m_iType;
				rollback.m_oGameObject = m_oGameObject;
				rollback.m_bBool = !m_bBool;
				break;
			case eGameEvent.ActivateCheckpoint:
				break;
			case eGameEvent.CallMethod:
				if (string.IsNullOrEmpty(m_sName2)) return null;
				rollback.m_iType = m_iType;
				rollback.m_oComponent = m_oComponent;
				rollback.m_sName = m_sName2;
				break;
			case eGameEvent.InstanceObject:
				break;
			case eGameEvent.CameraRumble:
				break;
			case eGameEvent.ChangeMaterial:
				break;
		}
		
		return rollback;
	}

	/// <summary>
	/// Applies the event as if its timeline stood at _fTime, then marks it played only when that
	/// time is past m_fTime, so Update still fires later ones.
	/// </summary>
	public void playAt(Collider collider, float _fTime, float _fTimelineTime)
	{
		switch (m_iType)
		{
			case eGameEvent.ChangeColor:
				ColoredObject coloredObject = (ColoredObject) m_oComponent;
				// Inside the transition window the colour change starts partway in; otherwise its
				// age counts from the previous cycle, e.g. length 4, m_fTime 3, _fTime 1 gives 2.
				if (_fTime > m_fTime && _fTime - m_fTime < coloredObject.m_fTransitionTime)
					coloredObject.changeColor(m_iColor, _fTime - m_fTime);
				else
					coloredObject.changeColor(m_iColor, _fTimelineTime - m_fTime + _fTime);
				break;
		}

		m_bPlayed = _fTime > m_fTime;
		
	}
}
