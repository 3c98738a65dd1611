// Stand-in for Unity: Transform (parent/child hierarchy with local and world TRS).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
public class Transform : Component, IEnumerable
{
	internal Vector3 m_vLocalPosition = Vector3.zero;
	internal Quaternion m_qLocalRotation = Quaternion.identity;
	internal Vector3 m_vLocalScale = Vector3.one;
	internal Transform m_oParent;
	internal List<Transform> m_aoChildren = new List<Transform>();

	protected Transform() { }

	public Vector3 localPosition { get { return m_vLocalPosition; } set { m_vLocalPosition = value; } }
	public Quaternion localRotation { get { return m_qLocalRotation; } set { m_qLocalRotation = value; } }
	public Vector3 localScale { get { return m_vLocalScale; } set { m_vLocalScale = value; } }

	public Vector3 position
	{
		get { return m_oParent == null ? m_vLocalPosition : m_oParent.TransformPoint(m_vLocalPosition); }
		set { m_vLocalPosition = m_oParent == null ? value : m_oParent.InverseTransformPoint(value); }
	}

	public Quaternion rotation
	{
		get { return m_oParent == null ? m_qLocalRotation : m_oParent.rotation * m_qLocalRotation; }
		set { m_qLocalRotation = m_oParent == null ? value : Quaternion.Inverse(m_oParent.rotation) * value; }
	}

	/// <summary>
	/// The axis scales are simply multiplied down the parent chain and any rotation is ignored, so
	/// under a rotated parent with unequal scales this can differ from Unity's value.
	/// </summary>
	public Vector3 lossyScale { get { return m_oParent == null ? m_vLocalScale : Vector3.Scale(m_oParent.lossyScale, m_vLocalScale); } }


	public Vector3 forward { get { return rotation * Vector3.forward; } }
	public Vector3 right { get { return rotation * Vector3.right; } }
	public Vector3 up { get { return rotation * Vector3.up; } }

	public Matrix4x4 localToWorldMatrix
	{
		get
		{
			Matrix4x4 m = Matrix4x4.TRS(m_vLocalPosition, m_qLocalRotation, m_vLocalScale);
			return m_oParent == null ? m : m_oParent.localToWorldMatrix * m;
		}
	}

	// setting the parent keeps the world pose
	public Transform parent
	{
		get { return m_oParent; }
		set
		{
			Vector3 vPosition = position;
			Quaternion qRotation = rotation;
			Vector3 vScale = lossyScale;
			if (m_oParent != null) m_oParent.m_aoChildren.Remove(this);
			m_oParent = value;
			if (value != null) value.m_aoChildren.Add(this);
			position = vPosition;
			rotation = qRotation;
			Vector3 vParentScale = value == null ? Vector3.one : value.lossyScale;
			m_vLocalScale = new Vector3(divide(vScale.x, vParentScale.x), divide(vScale.y, vParentScale.y), divide(vScale.z, vParentScale.z));
		}
	}

	static float divide(float a, float b) { return b == 0f ? a : a / b; }

	public Transform root { get { return m_oParent == null ? this : m_oParent.root; } }
	public Transform GetChild(int index) { return m_aoChildren[index]; }
	public IEnumerator GetEnumerator() { return new List<Transform>(m_aoChildren).GetEnumerator(); }

	// a child by name, or a path "a/b" of names
	public Transform Find(string name)
	{
		Transform t = this;
		foreach (string sPart in name.Split('/'))
		{
			t = t.m_aoChildren.Find(c => c.name == sPart);
			if (t == null) return null;
		}
		return t;
	}

	public Transform FindChild(string name) { return Find(name); }

	public Vector3 TransformPoint(Vector3 position)
	{
		Vector3 v = m_vLocalPosition + m_qLocalRotation * Vector3.Scale(m_vLocalScale, position);
		return m_oParent == null ? v : m_oParent.TransformPoint(v);
	}

	public Vector3 InverseTransformPoint(Vector3 position)
	{
		Vector3 v = m_oParent == null ? position : m_oParent.InverseTransformPoint(position);
		v = Quaternion.Inverse(m_qLocalRotation) * (v - m_vLocalPosition);
		return new Vector3(divide(v.x, m_vLocalScale.x), divide(v.y, m_vLocalScale.y), divide(v.z, m_vLocalScale.z));
	}

	public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

	public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
	public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

	public void LookAt(Vector3 worldPosition, Vector3 worldUp)
	{
		Vector3 vDirection = worldPosition - position;
		if (vDirection != Vector3.zero) rotation = Quaternion.LookRotation(vDirection, worldUp);
	}

	public void RotateAround(Vector3 point, Vector3 axis, float angle)
	{
		Quaternion q = Quaternion.AngleAxis(angle, axis);
		position = point + q * (position - point);
		rotation = q * rotation;
	}
}
}
