// Stand-in for Unity: Animator (keeps its parameters), Animation with named clips that play for their length (nothing is sampled).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length { get; private set; }
		// the clip lasts until its latest curve ends
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			if (curve.length > 0) length = Mathf.Max(length, curve.keys[curve.length - 1].time);
		}
	}

	// time runs with Time.time while enabled; a clip played to its end stops and rewinds (WrapMode.Once)
	public class AnimationState
	{
		float m_fTime, m_fSync;
		bool m_bEnabled;
		public string name { get; private set; }
		public AnimationClip clip { get; private set; }
		internal AnimationState(AnimationClip _oClip, string _sName) { clip = _oClip; name = _sName; }

		public float time { get { sync(); return m_fTime; } set { sync(); m_fTime = value; } }
		public bool enabled { get { sync(); return m_bEnabled; } set { sync(); m_bEnabled = value; } }

		void sync()
		{
			if (m_bEnabled) m_fTime += Time.time - m_fSync;
			m_fSync = Time.time;
			if (m_bEnabled && m_fTime >= clip.length) { m_bEnabled = false; m_fTime = 0f; }
		}
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> m_dStates = new Dictionary<string, AnimationState>();
		AnimationClip m_oClip;

		public AnimationClip clip
		{
			get { return m_oClip; }
			set { m_oClip = value; if (value != null && !m_dStates.ContainsKey(value.name)) AddClip(value, value.name); }
		}
		public AnimationState this[string name] { get { AnimationState s; m_dStates.TryGetValue(name, out s); return s; } }

		public void AddClip(AnimationClip clip, string newName) { m_dStates[newName] = new AnimationState(clip, newName); }
		public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s != null ? s.clip : null; }

		// stops the other clips; a clip already playing goes on without rewinding
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null) return false;
			foreach (AnimationState o in m_dStates.Values)
				if (o != s) { o.enabled = false; o.time = 0f; }
			s.enabled = true;
			return true;
		}
		// no blending to show: the new clip plays at once
		public void CrossFade(string animation, float fadeLength = 0.3f) { Play(animation); }
		public void Rewind(string name) { this[name].time = 0f; }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }
	}

	public class Animator : Behaviour
	{
		Dictionary<string, int> m_dIntegers = new Dictionary<string, int>();
		Dictionary<string, float> m_dFloats = new Dictionary<string, float>();
		float[] m_afLayerWeights = { 1f };
		string m_sState;

		public float speed { get; set; } = 1f;
		/// <summary>
		/// Always one layer here, where Unity's Animator reports the layers of its controller.
		/// </summary>
		public int layerCount { get { return m_afLayerWeights.Length; } }
		public void SetLayerWeight(int layerIndex, float weight) { m_afLayerWeights[layerIndex] = weight; }
		public void SetInteger(string name, int value) { m_dIntegers[name] = value; }
		public int GetInteger(string name) { int i; m_dIntegers.TryGetValue(name, out i); return i; }
		public void SetFloat(string name, float value) { m_dFloats[name] = value; }
		/// <summary>
		/// Only records the name and nothing runs, where Unity switches the Animator to that state.
		/// </summary>
		public void Play(string stateName) { m_sState = stateName; }
	}
}
