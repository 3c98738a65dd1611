using UnityEngine;

// A looping sound with variants (the sound itself, then _sName + "1", "2"...); change() switches to the next one.
// Its sources live on an object of the level, so stopAllSounds leaves it and a new scene ends it.
public class ComplexSound {
	private AudioSource[] m_aoVariants;
	private int m_iCurrent;

	public void initialize(string _sName, int _iVariants) {
		GameObject oHolder = new GameObject(_sName);
		m_aoVariants = new AudioSource[_iVariants + 1];
		for (int i = 0; i < m_aoVariants.Length; ++i) {
			m_aoVariants[i] = oHolder.AddComponent<AudioSource>();
			m_aoVariants[i].clip = Resources.Load<AudioClip>(i == 0 ? _sName : _sName + i);
			m_aoVariants[i].loop = true;
		}
		m_iCurrent = 0;
		playCurrent();
	}

	private void playCurrent() {
		m_aoVariants[m_iCurrent].volume = AudioManager.Instance.getVolume(AudioManager.soundTag);
		m_aoVariants[m_iCurrent].Play();
	}

	public void change() {
		m_aoVariants[m_iCurrent].Stop();
		m_iCurrent = (m_iCurrent + 1) % m_aoVariants.Length;
		playCurrent();
	}

	public void stop() {
		m_aoVariants[m_iCurrent].Stop();
	}
}
