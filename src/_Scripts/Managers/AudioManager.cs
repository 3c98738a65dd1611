/*
 * Plays named clips from Resources on a pool of AudioSources kept on this object. It reuses a
 * source that has stopped and adds a new one when all are busy. Each sound carries a tag (music or
 * sound) and its own volume, and its source plays at that volume times the tag's volume. Changing
 * a tag's volume rescales every pooled source of that tag. initialize must run before anything
 * plays, because the tag volumes start empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour {
	public const string musicTag = "music";
	public const string soundTag = "sound";

	public int m_iSongsPerWorld = 2;

	/// <summary>
	/// A pool entry: the source plus the name, tag and base volume it was last started with.
	/// </summary>
	private class Sound {
		public AudioSource m_oSource;
		public string m_sName;
		public string m_sTag;
		public float m_fVolume;
	}

	private List<Sound> m_aoSounds = new List<Sound>();
	private Dictionary<string, float> m_afTagVolumes = new Dictionary<string, float>();

	private AudioManager() { }

	private static AudioManager instance = null;
	public static AudioManager Instance {
		get {
			if (instance == null) {
				instance = GameObject.Find("AudioManager").GetComponent<AudioManager>();
			}
			return instance;
		}
	}

	public void initialize() {
		m_afTagVolumes[musicTag] = 1f;
		m_afTagVolumes[soundTag] = 1f;
	}

	public float getVolume(string _sTag) {
		// The Dictionary indexer throws KeyNotFoundException for a tag that was never set.
		return m_afTagVolumes[_sTag];
	}

	public void setVolume(float _fVolume, string _sTag) {
		m_afTagVolumes[_sTag] = _fVolume;
		for (int i = 0; i < m_aoSounds.Count; ++i) {
			if (m_aoSounds[i].m_sTag == _sTag) {
				// Example: a sound started at 0.5 with music volume set to 0.4 plays at 0.2.
				// Stopped sources are rescaled too; the next play overwrites their volume.
				m_aoSounds[i].m_oSource.volume = m_aoSounds[i].m_fVolume * _fVolume;
			}
		}
	}

	// _bOverlap false: a sound of that name still playing is not started again
	public static AudioSource play(string _sName, float _fVolume = 1f, bool _bLoop = false, string _sTag = soundTag, bool _bOverlap = true) {
		return Instance.playSound(_sName, _fVolume, _bLoop, _sTag, _bOverlap);
	}

	private AudioSource playSound(string _sName, float _fVolume, bool _bLoop, string _sTag, bool _bOverlap) {
		Sound oFree = null;
		for (int i = 0; i < m_aoSounds.Count; ++i) {
			Sound oSound = m_aoSounds[i];
			// A single pass looks for the same name already playing (only when overlap is off) and
			// remembers the first idle source.
			if (oSound.m_oSource.isPlaying) {
				if (!_bOverlap && oSound.m_sName == _sName) {
					return oSound.m_oSource;
				}
			} else if (oFree == null) {
				oFree = oSound;
			}
		}

		if (oFree == null) {
			oFree = new Sound();
			oFree.m_oSource = gameObject.AddComponent<AudioSource>();
			m_aoSounds.Add(oFree);
		}

		oFree.m_sName = _sName;
		oFree.m_sTag = _sTag;
		oFree.m_fVolume = _fVolume;
		// The clip is loaded on each play. A name with no clip in Resources leaves clip null.
		oFree.m_oSource.clip = Resources.Load<AudioClip>(_sName);
		oFree.m_oSource.loop = _bLoop;
		oFree.m_oSource.volume = _fVolume * m_afTagVolumes[_sTag];
		oFree.m_oSource.Play();
		return oFree.m_oSource;
	}

	public static void playMenuSelect() {
		play("Menu_Select");
	}

	public static void playMenuChange() {
		play("Menu_Change");
	}

	public static void playMenuCancel() {
		play("Menu_Cancel");
	}

	public static void playMenuSpecial() {
		play("Menu_Special");
	}

	private void stopTag(string _sTag) {
		for (int i = 0; i < m_aoSounds.Count; ++i) {
			if (m_aoSounds[i].m_sTag == _sTag) {
				m_aoSounds[i].m_oSource.Stop();
			}
		}
	}

	public void stopAllSounds() {
		stopTag(soundTag);
	}

	public void stopAllMusic() {
		stopTag(musicTag);
	}

	public void playRandomSong(int _iOneIndexWorld) {
		stopAllMusic();
		// The old music is stopped first, so only one song loops. Random.Range on ints excludes
		// its maximum, so with 2 songs per world the name is World<n>_Song0 or World<n>_Song1.
		play("World" + _iOneIndexWorld + "_Song" + Random.Range(0, m_iSongsPerWorld), 1f, true, musicTag);
	}
}
