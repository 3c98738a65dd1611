// Stand-in for Unity: renderers, meshes, materials, textures, text, cameras (projection maths), GUI, Gizmos, Graphics, Resources. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] m_aoMaterials = new Material[0];
		public bool enabled { get; set; } = true;

		public Material sharedMaterial
		{
			get { return m_aoMaterials.Length > 0 ? m_aoMaterials[0] : null; }
			set { Material[] a = m_aoMaterials.Length > 0 ? (Material[])m_aoMaterials.Clone() : new Material[1]; a[0] = value; m_aoMaterials = a; }
		}
		public Material[] sharedMaterials { get { return (Material[])m_aoMaterials.Clone(); } set { m_aoMaterials = (Material[])value.Clone(); } }

		// as Unity: reading material(s) gives this renderer its own copies of the shared ones (an empty slot gets a blank material)
		public Material material
		{
			get { if (m_aoMaterials.Length == 0) m_aoMaterials = new Material[1]; own(); return m_aoMaterials[0]; }
			set { sharedMaterial = value; }
		}
		public Material[] materials { get { own(); return sharedMaterials; } set { sharedMaterials = value; } }

		void own()
		{
			Material[] a = (Material[])m_aoMaterials.Clone();
			for (int i = 0; i < a.Length; i++)
			{
				if (a[i] == null) a[i] = new Material(null) { name = "Default-Material (Instance)", m_oOwner = this };
				else if (a[i].m_oOwner != this) a[i] = new Material(a[i]) { name = a[i].name + " (Instance)", m_oOwner = this };
			}
			m_aoMaterials = a;
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
	}

	public class Mesh : Object
	{
		Vector3[] m_avVertices = new Vector3[0], m_avNormals = new Vector3[0];
		Vector2[] m_avUV = new Vector2[0];
		int[] m_aiTriangles = new int[0];

		public Vector3[] vertices { get { return (Vector3[])m_avVertices.Clone(); } set { m_avVertices = (Vector3[])value.Clone(); } }
		public Vector3[] normals { get { return (Vector3[])m_avNormals.Clone(); } set { m_avNormals = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])m_avUV.Clone(); } set { m_avUV = (Vector2[])value.Clone(); } }
		public int[] triangles { get { return (int[])m_aiTriangles.Clone(); } set { m_aiTriangles = (int[])value.Clone(); } }
		public Bounds bounds { get; set; }

		public void RecalculateBounds()
		{
			Bounds b = new Bounds(m_avVertices.Length > 0 ? m_avVertices[0] : Vector3.zero, Vector3.zero);
			foreach (Vector3 v in m_avVertices) b.Encapsulate(v);
			bounds = b;
		}

		// each vertex: the normalised sum of its triangles' normals (clockwise front faces, as Unity)
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[m_avVertices.Length];
			for (int i = 0; i + 2 < m_aiTriangles.Length; i += 3)
			{
				int a = m_aiTriangles[i], b = m_aiTriangles[i + 1], c = m_aiTriangles[i + 2];
				Vector3 f = Vector3.Cross(m_avVertices[b] - m_avVertices[a], m_avVertices[c] - m_avVertices[a]);
				n[a] += f; n[b] += f; n[c] += f;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			m_avNormals = n;
		}
	}

	public class Material : Object
	{
		internal Renderer m_oOwner;
		Dictionary<string, Color> m_dColors = new Dictionary<string, Color> { { "_Color", Color.white } };

		Material() { }
		public Material(Material source)
		{
			if (source == null) return;
			name = source.name;
			m_dColors = new Dictionary<string, Color>(source.m_dColors);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public bool HasProperty(string name) { return m_dColors.ContainsKey(name); }
		public Color GetColor(string name) { Color c; m_dColors.TryGetValue(name, out c); return c; }
		public void SetColor(string name, Color color) { m_dColors[name] = color; }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		Texture2D() { width = 1; height = 1; }
	}

	public class Font : Object { }

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
	}

	public class GUIText : Behaviour
	{
		public string text { get; set; } = "";
	}

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public TransparencySortMode transparencySortMode { get; set; }
		public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0.019607844f);

		/// <summary>
		/// Here the ratio is always the screen's width over its height and cannot be set; Unity's
		/// aspect comes from the camera's own viewport and also has a setter.
		/// </summary>
		public float aspect { get { return Screen.width / (float)Screen.height; } }

		// half the view's height at depth z
		float halfHeight(float z) { return orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z; }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 c = transform.InverseTransformPoint(position);
			float h = halfHeight(c.z);
			return new Vector3(0.5f + c.x / (2f * h * aspect), 0.5f + c.y / (2f * h), c.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = halfHeight(position.z);
			return transform.TransformPoint(new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, position.z));
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 o = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(o, orthographic ? transform.forward : o - transform.position);
		}
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public Font font;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static void Label(Rect position, string text, GUIStyle style = null) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode = ScaleMode.StretchToFill, bool alphaBlend = true) { }
	}

	public enum EventType { Repaint }

	// the engine sends OnGUI once a frame, as the repaint
	public class Event
	{
		public static Event current { get; } = new Event();
		public EventType type { get { return EventType.Repaint; } }
	}

	public static class Gizmos
	{
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawFrustum(Vector3 center, float fov, float maxRange, float minRange, float aspect) { }
	}

	public static class Graphics
	{
		// as Unity, a missing mesh throws
		public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer) { if (mesh == null) throw new ArgumentNullException("mesh"); }
	}

	public static class Resources
	{
		// no asset files: an untyped load finds nothing; a typed load gives a blank asset of that type, named after the path's last part
		public static Object Load(string path) { return null; }
		public static T Load<T>(string path) where T : Object
		{
			// Unity gives null when no asset exists at the path, but this stub always builds a
			// fresh blank object of the asked type, even for an empty or unknown path.
			T o = (T)Activator.CreateInstance(typeof(T), true);
			o.name = path.Substring(path.LastIndexOf('/') + 1);
			return o;
		}
	}
}
