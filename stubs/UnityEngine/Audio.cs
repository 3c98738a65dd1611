// Stand-in for Unity: AudioClip and AudioSource without a sound device (a source plays for its clip's length, in unscaled time).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }
		AudioClip() { }
	}

	public class AudioSource : Behaviour
	{
		bool m_bPlaying;
		float m_fStart;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public float time { get { return m_bPlaying ? Time.realtimeSinceStartup - m_fStart : 0f; } }
		public bool isPlaying { get { return m_bPlaying && clip != null && (loop || time < clip.length); } }

		public void Play() { m_bPlaying = true; m_fStart = Time.realtimeSinceStartup; }
		public void Stop() { m_bPlaying = false; }
	}
}
