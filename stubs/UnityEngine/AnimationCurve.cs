// Stand-in for Unity: Keyframe and AnimationCurve (Hermite between keys, clamped outside, an empty curve gives 0).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	[Serializable]
	public class AnimationCurve
	{
		List<Keyframe> m_aoKeys = new List<Keyframe>();

		public Keyframe[] keys { get { return m_aoKeys.ToArray(); } }
		public int length { get { return m_aoKeys.Count; } }

		// keys stay sorted by time; a key at a time already taken is refused (-1)
		public int AddKey(Keyframe key)
		{
			int i = 0;
			while (i < m_aoKeys.Count && m_aoKeys[i].time < key.time) i++;
			if (i < m_aoKeys.Count && m_aoKeys[i].time == key.time) return -1;
			m_aoKeys.Insert(i, key);
			return i;
		}
		public void RemoveKey(int index) { m_aoKeys.RemoveAt(index); }

		/// <summary>
		/// Always clamps outside the first and last key. Unity's curve follows its preWrapMode and
		/// postWrapMode, which clamp by default, so a curve set to loop or ping-pong is not
		/// imitated here.
		/// </summary>
		public float Evaluate(float time)
		{
			int n = m_aoKeys.Count;
			if (n == 0) return 0f;
			if (time <= m_aoKeys[0].time) return m_aoKeys[0].value;
			if (time >= m_aoKeys[n - 1].time) return m_aoKeys[n - 1].value;
			int i = 1;
			while (m_aoKeys[i].time < time) i++;
			Keyframe a = m_aoKeys[i - 1], b = m_aoKeys[i];
			if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
			float dt = b.time - a.time, s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
			return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * dt * a.outTangent + (-2f * s3 + 3f * s2) * b.value + (s3 - s2) * dt * b.inTangent;
		}
	}
}
