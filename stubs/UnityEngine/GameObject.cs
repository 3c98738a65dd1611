// Stand-in for Unity: GameObject (components, active state, tag/layer, Find).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
public sealed class GameObject : Object
{
	internal List<Component> m_aoComponents = new List<Component>();
	internal Transform m_oTransform;
	internal bool m_bActiveSelf = true;
	internal bool m_bAsset;
	internal bool m_bDontDestroy;

	public string tag = "Untagged";
	public int layer;


	public GameObject(string name)
	{
		this.name = name;
		m_bAsset = Engine.s_bAssets;
		(m_bAsset ? Engine.s_aoAssets : Engine.s_aoObjects).Add(this);
		m_oTransform = (Transform)Engine.createComponent(this, typeof(Transform));
	}

	public Transform transform { get { return m_oTransform; } }
	public GameObject gameObject { get { return this; } }
	public bool activeSelf { get { return m_bActiveSelf; } }
	public bool activeInHierarchy { get { return m_bActiveSelf && (m_oTransform.m_oParent == null || m_oTransform.m_oParent.gameObject.activeInHierarchy); } }
	public Collider collider { get { return GetComponent<Collider>(); } }


	public void SetActive(bool value)
	{
		m_bActiveSelf = value;
		if (value) Engine.awake(inHierarchy(true).SelectMany(go => go.m_aoComponents).OrderBy(c => c.m_iOrder));
	}

	public Component AddComponent(Type componentType)
	{
		Component c = Engine.createComponent(this, componentType);
		if (c is MonoBehaviour) Engine.serializerDefaults(c, 0);
		Engine.awake(new[] { c });
		return c;
	}

	public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

	public T GetComponent<T>() where T : Component { return (T)m_aoComponents.FirstOrDefault(c => !c.m_bDestroyed && c is T); }
	public T[] GetComponents<T>() where T : Component { return m_aoComponents.Where(c => !c.m_bDestroyed).OfType<T>().ToArray(); }

	public T GetComponentInChildren<T>(bool includeInactive = false) where T : Component { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

	public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
	{
		return inHierarchy(includeInactive).SelectMany(go => go.GetComponents<T>()).ToArray();
	}

	// this object and its descendants, depth first (inactive ones only when asked)
	internal List<GameObject> inHierarchy(bool includeInactive)
	{
		List<GameObject> aoFound = new List<GameObject>();
		if (includeInactive || activeInHierarchy) collect(aoFound, includeInactive);
		return aoFound;
	}

	void collect(List<GameObject> aoFound, bool includeInactive)
	{
		aoFound.Add(this);
		foreach (Transform t in m_oTransform.m_aoChildren)
			if (includeInactive || t.gameObject.m_bActiveSelf) t.gameObject.collect(aoFound, includeInactive);
	}

	public static GameObject Find(string name)
	{
		// Matches the whole name only. Unity's Find also reads a name containing '/' as a path
		// down the hierarchy, which this stub does not.
		return Engine.s_aoObjects.FirstOrDefault(go => !go.m_bDestroyed && go.name == name && go.activeInHierarchy);
	}

	public static GameObject[] FindGameObjectsWithTag(string tag)
	{
		// A tag no object has gives an empty array here, as in Unity. Unity also throws a
		// UnityException when the tag is not defined in the tag manager, which this stub never
		// does.
		return Engine.s_aoObjects.Where(go => !go.m_bDestroyed && go.tag == tag && go.activeInHierarchy).ToArray();
	}
}
}
