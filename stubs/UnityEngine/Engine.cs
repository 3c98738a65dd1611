// Stand-in for Unity: the host's handle on the one static world (scenes, life cycle, frame loop).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
public static class Engine
{
	static Dictionary<int, Action> s_aoScenes = new Dictionary<int, Action>();
	internal static List<GameObject> s_aoObjects = new List<GameObject>();
	internal static List<GameObject> s_aoAssets = new List<GameObject>();
	internal static List<Component> s_aoComponents = new List<Component>();
	internal static List<Collider> s_aoColliders = new List<Collider>();
	internal static List<Component> s_aoPendingAwake = new List<Component>();
	internal static List<Object> s_aoToDestroy = new List<Object>();
	internal static bool s_bAssets, s_bBuilding;
	internal static int s_iPendingLevel = -1;
	static int s_iOrder;
	static Dictionary<(Type, string), MethodInfo> s_aoMethods = new Dictionary<(Type, string), MethodInfo>();

	public static bool QuitRequested { get; internal set; }
	internal static int levelCount { get { return s_aoScenes.Count == 0 ? 0 : s_aoScenes.Keys.Max() + 1; } }

	public static void RegisterScene(int buildIndex, Action build) { s_aoScenes[buildIndex] = build; }
	public static void BeginAssets() { s_bAssets = true; }
	public static void EndAssets() { s_bAssets = false; }
	public static void Start(int buildIndex = 0) { loadLevel(buildIndex); }

	/// <summary>
	/// Each call runs FixedUpdate exactly once, whatever dt is, and never sends LateUpdate; Unity
	/// runs FixedUpdate zero or more times per frame at a fixed step and calls LateUpdate after
	/// Update.
	/// </summary>
	public static void Frame(float dt = 1f / 60f)
	{
		Time.advance(dt);
		startAll();
		sendToAll("FixedUpdate");
		Physics.triggers();
		startAll();
		sendToAll("Update");
		// OnGUI goes out once per frame here, while Unity may call it several times in a frame,
		// once for each GUI event.
		sendToAll("OnGUI");
		foreach (Object o in s_aoToDestroy.ToList()) destroyNow(o);
		s_aoToDestroy.Clear();
		compact();
		if (s_iPendingLevel >= 0)
		{
			int iLevel = s_iPendingLevel;
			s_iPendingLevel = -1;
			loadLevel(iLevel);
		}
		Input.endFrame();
	}

	public static void Reset()
	{
		foreach (GameObject go in s_aoObjects.Concat(s_aoAssets).ToList()) destroyNow(go);
		s_aoObjects.Clear();
		s_aoAssets.Clear();
		s_aoComponents.Clear();
		s_aoColliders.Clear();
		s_aoPendingAwake.Clear();
		s_aoToDestroy.Clear();
		s_aoScenes.Clear();
		s_bAssets = s_bBuilding = false;
		s_iPendingLevel = -1;
		QuitRequested = false;
		Application.loadedLevel = 0;
		Physics.reset();
		Time.reset();
		Input.reset();
		Screen.reset();
		QualitySettings.reset();
	}

	// destroys the scene's root objects (not those kept by DontDestroyOnLoad), builds the scene, then Awakes what it made
	static void loadLevel(int buildIndex)
	{
		foreach (GameObject go in s_aoObjects.ToList())
			if (!go.m_bDestroyed && go.transform.m_oParent == null && !go.m_bDontDestroy) destroyNow(go);
		compact();
		Application.loadedLevel = buildIndex;
		s_aoPendingAwake.Clear();
		s_bBuilding = true;
		try { s_aoScenes[buildIndex](); }
		finally { s_bBuilding = false; }
		List<Component> aoPending = s_aoPendingAwake.ToList();
		s_aoPendingAwake.Clear();
		awake(aoPending);
	}

	internal static Component createComponent(GameObject go, Type type)
	{
		Component c = (Component)Activator.CreateInstance(type, true);
		c.m_oGameObject = go;
		c.m_iOrder = ++s_iOrder;
		go.m_aoComponents.Add(c);
		if (!go.m_bAsset)
		{
			s_aoComponents.Add(c);
			if (c is Collider) s_aoColliders.Add((Collider)c);
			if (s_bBuilding) s_aoPendingAwake.Add(c);
		}
		return c;
	}

	// Awake, in the given order, the behaviours of active scene objects not yet awoken (none while a scene is built)
	internal static void awake(IEnumerable<Component> aoComponents)
	{
		if (s_bBuilding) return;
		foreach (MonoBehaviour b in aoComponents.OfType<MonoBehaviour>().ToList())
			if (!b.m_bDestroyed && !b.m_bAwoken && !b.gameObject.m_bAsset && b.gameObject.activeInHierarchy)
			{
				b.m_bAwoken = true;
				send(b, "Awake", null);
			}
	}

	static bool isLive(MonoBehaviour b) { return !b.m_bDestroyed && b.m_bAwoken && b.m_bEnabled && b.gameObject.activeInHierarchy; }
	internal static bool isLive(Collider c) { return !c.m_bDestroyed && c.enabled && c.gameObject.activeInHierarchy; }

	static void startAll()
	{
		foreach (MonoBehaviour b in s_aoComponents.OfType<MonoBehaviour>().ToList())
			if (!b.m_bStarted && isLive(b))
			{
				b.m_bStarted = true;
				send(b, "Start", null);
			}
	}

	static void sendToAll(string sMessage)
	{
		foreach (MonoBehaviour b in s_aoComponents.OfType<MonoBehaviour>().ToList())
			if (b.m_bStarted && isLive(b)) send(b, sMessage, null);
	}

	internal static void sendToObject(GameObject go, string sMessage, object oArgument)
	{
		foreach (MonoBehaviour b in go.m_aoComponents.OfType<MonoBehaviour>().ToList())
			if (isLive(b)) send(b, sMessage, oArgument);
	}

	// a message is a method of that name, private ones and those of base classes too
	static void send(MonoBehaviour b, string sMessage, object oArgument)
	{
		MethodInfo m;
		if (!s_aoMethods.TryGetValue((b.GetType(), sMessage), out m))
		{
			for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(mi => mi.Name == sMessage);
			s_aoMethods[(b.GetType(), sMessage)] = m;
		}
		if (m == null) return;
		try { m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { oArgument }); }
		catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
	}

	internal static void destroyNow(Object o)
	{
		if (o.m_bDestroyed) return;
		GameObject go = o as GameObject;
		if (go != null)
		{
			foreach (Transform t in go.transform.m_aoChildren.ToList()) destroyNow(t.gameObject);
			if (go.transform.m_oParent != null) go.transform.m_oParent.m_aoChildren.Remove(go.transform);
			foreach (Component c in go.m_aoComponents) c.m_bDestroyed = true;
		}
		else if (o is Component && !(o is Transform))
			((Component)o).gameObject.m_aoComponents.Remove((Component)o);
		o.m_bDestroyed = !(o is Transform);
	}

	internal static void compact()
	{
		s_aoObjects.RemoveAll(go => go.m_bDestroyed);
		s_aoComponents.RemoveAll(c => c.m_bDestroyed);
		s_aoColliders.RemoveAll(c => c.m_bDestroyed);
	}

	// as Unity's serializer: null serialized fields of array, List, AnimationCurve or [Serializable] class type start empty/new
	internal static void serializerDefaults(object o, int iDepth)
	{
		for (Type t = o.GetType(); t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.GetValue(o) != null) continue;
				Type ft = f.FieldType;
				if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
				else if (ft == typeof(AnimationCurve)) f.SetValue(o, new AnimationCurve());
				else if (isPlainSerializable(ft) && iDepth < 7)
				{
					object v = Activator.CreateInstance(ft, true);
					serializerDefaults(v, iDepth + 1);
					f.SetValue(o, v);
				}
			}
	}

	static bool isPlainSerializable(Type t)
	{
		return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
	}

	// Instantiate: deep clone of the hierarchy, fields copied with references into it pointing at the copies, then Awake
	internal static Object clone(Object original, Vector3 position, Quaternion rotation)
	{
		GameObject oSource = original as GameObject ?? ((Component)original).gameObject;
		Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
		GameObject oCopy = cloneTree(oSource, null, map);
		foreach (KeyValuePair<object, object> p in map.ToList())
			if (p.Key is Component && !(p.Key is Transform)) copyFields(p.Key, p.Value, p.Key.GetType(), map);
		oCopy.name = oSource.name + "(Clone)";
		oCopy.transform.m_vLocalPosition = position;
		oCopy.transform.m_qLocalRotation = rotation;
		awake(map.Values.OfType<Component>().OrderBy(c => c.m_iOrder));
		return (Object)map[original];
	}

	static GameObject cloneTree(GameObject oSource, Transform oParent, Dictionary<object, object> map)
	{
		GameObject oCopy = new GameObject(oSource.name);
		oCopy.tag = oSource.tag;
		oCopy.layer = oSource.layer;
		oCopy.m_bActiveSelf = oSource.m_bActiveSelf;
		map[oSource] = oCopy;
		Transform t = oCopy.transform, tSource = oSource.transform;
		map[tSource] = t;
		t.m_vLocalPosition = tSource.m_vLocalPosition;
		t.m_qLocalRotation = tSource.m_qLocalRotation;
		t.m_vLocalScale = tSource.m_vLocalScale;
		if (oParent != null)
		{
			t.m_oParent = oParent;
			oParent.m_aoChildren.Add(t);
		}
		foreach (Component c in oSource.m_aoComponents)
			if (!(c is Transform) && !c.m_bDestroyed) map[c] = createComponent(oCopy, c.GetType());
		foreach (Transform tChild in tSource.m_aoChildren) cloneTree(tChild.gameObject, t, map);
		return oCopy;
	}

	static void copyFields(object oFrom, object oTo, Type type, Dictionary<object, object> map)
	{
		for (Type t = type; t != typeof(Component) && t != typeof(object); t = t.BaseType)
			if (t != typeof(MonoBehaviour))
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(oTo, copyValue(f.GetValue(oFrom), map));
	}

	static object copyValue(object v, Dictionary<object, object> map)
	{
		object oCopy;
		if (v == null || v.GetType().IsValueType || v is string) return v;
		if (map.TryGetValue(v, out oCopy)) return oCopy;
		if (v is Object) return v;
		Type t = v.GetType();
		if (v is Array)
		{
			Array a = (Array)v, aCopy = Array.CreateInstance(t.GetElementType(), a.Length);
			map[v] = aCopy;
			for (int i = 0; i < a.Length; i++) aCopy.SetValue(copyValue(a.GetValue(i), map), i);
			return aCopy;
		}
		if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
		{
			IList aCopy = (IList)Activator.CreateInstance(t);
			map[v] = aCopy;
			foreach (object o in (IList)v) aCopy.Add(copyValue(o, map));
			return aCopy;
		}
		if (v is AnimationCurve || isPlainSerializable(t))
		{
			oCopy = RuntimeHelpers.GetUninitializedObject(t);
			map[v] = oCopy;
			copyFields(v, oCopy, t, map);
			return oCopy;
		}
		return v;
	}
}
}
