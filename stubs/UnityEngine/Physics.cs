// Stand-in for Unity: Collider, BoxCollider, Ray, RaycastHit, LayerMask, Physics queries and trigger messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
public abstract class Collider : Component
{
	public bool enabled = true;
	public bool isTrigger;
	public abstract Bounds bounds { get; }
	// nearest hit of a ray (radius 0) or swept sphere along unit direction d within maxDistance
	internal abstract bool cast(Vector3 o, Vector3 d, float radius, float maxDistance, out RaycastHit hit);
}

public class BoxCollider : Collider
{
	public Vector3 center = Vector3.zero;
	public Vector3 size = Vector3.one;

	public override Bounds bounds
	{
		get
		{
			Vector3 vMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), vMax = -vMin;
			for (int i = 0; i < 8; i++)
			{
				Vector3 v = transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1)));
				vMin = new Vector3(Math.Min(vMin.x, v.x), Math.Min(vMin.y, v.y), Math.Min(vMin.z, v.z));
				vMax = new Vector3(Math.Max(vMax.x, v.x), Math.Max(vMax.y, v.y), Math.Max(vMax.z, v.z));
			}
			return new Bounds((vMin + vMax) * 0.5f, vMax - vMin);
		}
	}

	static float at(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
	static Vector3 axis(int i, float f) { return new Vector3(i == 0 ? f : 0, i == 1 ? f : 0, i == 2 ? f : 0); }

	// the box in world units: centre, rotation, half extents
	internal override bool cast(Vector3 o, Vector3 d, float radius, float maxDistance, out RaycastHit hit)
	{
		hit = new RaycastHit();
		Quaternion q = transform.rotation, qInverse = Quaternion.Inverse(q);
		Vector3 s = transform.lossyScale;
		Vector3 h = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f;
		Vector3 c = transform.TransformPoint(center);
		Vector3 lo = qInverse * (o - c), ld = qInverse * d;
		// slab test against the box grown by the radius
		float tEnter = float.NegativeInfinity, tExit = float.PositiveInfinity;
		int iAxis = 0;
		for (int i = 0; i < 3; i++)
		{
			float fO = at(lo, i), fD = at(ld, i), fH = at(h, i) + radius;
			if (Math.Abs(fD) < 1e-8f)
			{
				if (Math.Abs(fO) > fH) return false;
				continue;
			}
			float t1 = (-fH - fO) / fD, t2 = (fH - fO) / fD;
			if (t1 > t2) { float f = t1; t1 = t2; t2 = f; }
			if (t1 > tEnter) { tEnter = t1; iAxis = i; }
			tExit = Math.Min(tExit, t2);
		}
		if (tEnter > tExit || tExit < 0f || tEnter > maxDistance || (radius <= 0f && tEnter < 0f)) return false;
		Vector3 vLocalPoint, vLocalNormal;
		float t = Math.Max(tEnter, 0f);
		if (radius <= 0f)
		{
			vLocalPoint = lo + ld * t;
			vLocalNormal = axis(iAxis, at(ld, iAxis) > 0 ? -1f : 1f);
		}
		else
		{
			// sphere tracing against the rounded box (exact distance outside a box)
			Vector3 p = lo + ld * t, vClosest = clamp(p, h);
			float fDist = (p - vClosest).magnitude - radius;
			if (t == 0f && fDist <= 1e-4f) return false;
			for (int i = 0; i < 64 && fDist > 1e-4f; i++)
			{
				t += fDist;
				if (t > maxDistance) return false;
				p = lo + ld * t;
				vClosest = clamp(p, h);
				fDist = (p - vClosest).magnitude - radius;
			}
			if (fDist > 1e-4f) return false;
			vLocalPoint = vClosest;
			vLocalNormal = (p - vClosest).normalized;
		}
		hit.point = c + q * vLocalPoint;
		hit.normal = q * vLocalNormal;
		hit.distance = t;
		hit.collider = this;
		return true;
	}

	static Vector3 clamp(Vector3 p, Vector3 h)
	{
		return new Vector3(Math.Clamp(p.x, -h.x, h.x), Math.Clamp(p.y, -h.y, h.y), Math.Clamp(p.z, -h.z, h.z));
	}
}

public struct Ray
{
	Vector3 m_vDirection;
	public Vector3 origin { get; set; }
	public Vector3 direction { get { return m_vDirection; } set { m_vDirection = value.normalized; } }
	public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; m_vDirection = direction.normalized; }
}

public struct RaycastHit
{
	public Vector3 point { get; set; }
	public Vector3 normal { get; set; }
	public float distance { get; set; }
	public Collider collider { get; internal set; }
}

public struct LayerMask
{
	static readonly Dictionary<string, int> s_aiLayers = new Dictionary<string, int> { { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 } };
	static int s_iNextLayer = 8;

	// built-in names keep their numbers; any other name gets the next free user layer, the same for the whole run
	public static int NameToLayer(string layerName)
	{
		lock (s_aiLayers)
		{
			int iLayer;
			// A name with no layer set up in the project gives -1 in Unity, while this stub never
			// fails and gives each new name a number counting up from 8.
			if (!s_aiLayers.TryGetValue(layerName, out iLayer)) s_aiLayers[layerName] = iLayer = s_iNextLayer++;
			return iLayer;
		}
	}
}

public static class Physics
{
	public const int DefaultRaycastLayers = ~(1 << 2);

	static bool cast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
	{
		hitInfo = new RaycastHit();
		bool bFound = false;
		Vector3 d = direction.normalized;
		foreach (Collider c in Engine.s_aoColliders)
		{
			RaycastHit h;
			// Only solid colliders are tested here, whatever the layer mask, so a trigger never
			// blocks or returns a hit; Unity's queries hit triggers by default, since its
			// queriesHitTriggers setting starts true.
			if (Engine.isLive(c) && !c.isTrigger && (layerMask & (1 << c.gameObject.layer)) != 0 && c.cast(origin, d, radius, maxDistance, out h))
			{
				hitInfo = h;
				maxDistance = h.distance;
				bFound = true;
			}
		}
		return bFound;
	}

	public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
	{
		return cast(ray.origin, 0f, ray.direction, out hitInfo, maxDistance, layerMask);
	}

	public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
	{
		Vector3 v = end - start;
		return cast(start, 0f, v, out hitInfo, v.magnitude, layerMask);
	}

	public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
	{
		return cast(origin, radius, direction, out hitInfo, maxDistance, layerMask);
	}

	static Dictionary<long, Collider[]> s_aoPairs = new Dictionary<long, Collider[]>();

	internal static void reset() { s_aoPairs.Clear(); }

	// OnTriggerEnter/Stay/Exit to both objects of every pair (at least one a trigger) whose bounds overlap
	internal static void triggers()
	{
		List<Collider> aoLive = Engine.s_aoColliders.Where(Engine.isLive).ToList();
		List<Bounds> aoBounds = aoLive.Select(c => c.bounds).ToList();
		Dictionary<long, Collider[]> aoNow = new Dictionary<long, Collider[]>();
		List<KeyValuePair<string, Collider[]>> aoEvents = new List<KeyValuePair<string, Collider[]>>();
		for (int i = 0; i < aoLive.Count; i++)
			for (int j = i + 1; j < aoLive.Count; j++)
			{
				Collider a = aoLive[i], b = aoLive[j];
				// Overlap is judged only by the world-aligned bounds of the two colliders, so a
				// rotated box can report contact that its real shape would not. Unlike Unity,
				// neither object needs a Rigidbody for these messages to be sent.
				if ((a.isTrigger || b.isTrigger) && !ReferenceEquals(a.gameObject, b.gameObject) && aoBounds[i].Intersects(aoBounds[j]))
				{
					long iKey = ((long)a.m_iOrder << 32) | (uint)b.m_iOrder;
					aoNow[iKey] = new[] { a, b };
					aoEvents.Add(new KeyValuePair<string, Collider[]>(s_aoPairs.ContainsKey(iKey) ? "OnTriggerStay" : "OnTriggerEnter", aoNow[iKey]));
				}
			}
		foreach (KeyValuePair<long, Collider[]> p in s_aoPairs)
			if (!aoNow.ContainsKey(p.Key) && Engine.isLive(p.Value[0]) && Engine.isLive(p.Value[1]))
				aoEvents.Add(new KeyValuePair<string, Collider[]>("OnTriggerExit", p.Value));
		s_aoPairs = aoNow;
		foreach (KeyValuePair<string, Collider[]> e in aoEvents)
		{
			Engine.sendToObject(e.Value[0].gameObject, e.Key, e.Value[1]);
			Engine.sendToObject(e.Value[1].gameObject, e.Key, e.Value[0]);
		}
	}
}
}
