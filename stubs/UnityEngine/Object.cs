// Stand-in for Unity: UnityEngine.Object (fake null, Instantiate, Destroy, FindObjectsOfType).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
public class Object
{
	internal bool m_bDestroyed;
	string m_sName = "";

	public Object() { }

	public virtual string name { get { return m_sName; } set { m_sName = value; } }

	public static bool operator ==(Object a, Object b)
	{
		bool bANull = ReferenceEquals(a, null) || a.m_bDestroyed;
		bool bBNull = ReferenceEquals(b, null) || b.m_bDestroyed;
		if (bANull || bBNull) return bANull && bBNull;
		return ReferenceEquals(a, b);
	}

	public static bool operator !=(Object a, Object b) { return !(a == b); }

	public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.m_bDestroyed; }

	public override bool Equals(object o) { return (o == null || o is Object) && this == (o as Object); }

	public override int GetHashCode() { return base.GetHashCode(); }

	public override string ToString() { return name + " (" + GetType().FullName + ")"; }

	public static Object Instantiate(Object original)
	{
		Transform t = (original as GameObject ?? ((Component)original).gameObject).transform;
		return Engine.clone(original, t.position, t.rotation);
	}

	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
	{
		return Engine.clone(original, position, rotation);
	}

	/// <summary>
	/// Neither Destroy nor DestroyImmediate sends OnDisable or OnDestroy to the object's behaviours
	/// here, unlike Unity, which calls them when the object is destroyed.
	/// </summary>
	public static void Destroy(Object obj) { Engine.s_aoToDestroy.Add(obj); }

	public static void DestroyImmediate(Object obj)
	{
		Engine.destroyNow(obj);
		Engine.compact();
	}

	public static void DontDestroyOnLoad(Object target)
	{
		GameObject go = target as GameObject ?? ((Component)target).gameObject;
		go.transform.root.gameObject.m_bDontDestroy = true;
	}

	public static Object[] FindObjectsOfType(Type type)
	{
		List<Object> aoFound = new List<Object>();
		if (typeof(GameObject).IsAssignableFrom(type))
			aoFound.AddRange(Engine.s_aoObjects.Where(go => !go.m_bDestroyed && go.activeInHierarchy));
		else
			aoFound.AddRange(Engine.s_aoComponents.Where(c => !c.m_bDestroyed && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy));
		Array a = Array.CreateInstance(type, aoFound.Count);
		for (int i = 0; i < aoFound.Count; i++) a.SetValue(aoFound[i], i);
		return (Object[])a;
	}

	public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }

	public static Object[] FindSceneObjectsOfType(Type type) { return FindObjectsOfType(type); }

	public static Object FindObjectOfType(Type type)
	{
		Object[] ao = FindObjectsOfType(type);
		return ao.Length > 0 ? ao[0] : null;
	}
}
}
