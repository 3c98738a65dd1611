// Stand-in for Unity: Component, Behaviour, MonoBehaviour.
using System;

namespace UnityEngine
{
public class Component : Object
{
	internal GameObject m_oGameObject;
	internal int m_iOrder;

	public GameObject gameObject { get { return m_oGameObject; } }
	public Transform transform { get { return m_oGameObject.m_oTransform; } }
	public override string name { get { return m_oGameObject.name; } set { m_oGameObject.name = value; } }
	public string tag { get { return m_oGameObject.tag; } set { m_oGameObject.tag = value; } }
	public Collider collider { get { return m_oGameObject.collider; } }

	public T GetComponent<T>() where T : Component { return m_oGameObject.GetComponent<T>(); }
	public T GetComponentInChildren<T>(bool includeInactive = false) where T : Component { return m_oGameObject.GetComponentInChildren<T>(includeInactive); }
	public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return m_oGameObject.GetComponentsInChildren<T>(includeInactive); }
}

public class Behaviour : Component
{
	internal bool m_bEnabled = true;
	/// <summary>
	/// Only stores the flag. In Unity, switching enabled on a script of an active object also calls
	/// its OnEnable or OnDisable, which this stub never does.
	/// </summary>
	public bool enabled { get { return m_bEnabled; } set { m_bEnabled = value; } }
}

public class MonoBehaviour : Behaviour
{
	internal bool m_bAwoken;
	internal bool m_bStarted;
}
}
