/*
 * Runs level changes with an optional fade. loadLevel stores the target and timings, then either
 * loads at once or asks FadeManager to fade to m_oFadeColor and enters FadingOut. Update adds
 * Time.deltaTime until the fade-out time is reached; load then raises endFade, stops all sounds
 * and music and calls Application.LoadLevel. On the next Update, in the Loaded phase, the fade
 * back in starts over m_fFadeInTime. Instance is found through the object named SceneManager and
 * cached.
 */
using System;
using UnityEngine;

public class SceneManager : MonoBehaviour {
	public Color m_oFadeColor = Color.black;

	public event EventHandler endFade;

	private enum ePhase { None, FadingOut, Loaded }
	private ePhase m_iPhase = ePhase.None;
	private int m_iLevelToLoad;
	private float m_fTimer;
	private float m_fFadeOutTime;
	private float m_fFadeInTime;
	private bool m_bFade;

	private SceneManager() { }

	private static SceneManager instance = null;
	public static SceneManager Instance {
		get {
			if (instance == null) {
				instance = GameObject.Find("SceneManager").GetComponent<SceneManager>();
			}
			return instance;
		}
	}

	public void loadLevel(int _iIndex, bool _bFade, float _fFadeOutTime, float _fFadeInTime, bool _bShowLoading) {
		if (m_iPhase == ePhase.FadingOut) return; // a load is under way (StateLogo asks every frame once its time is up)
		m_iLevelToLoad = _iIndex;
		m_bFade = _bFade;
		m_fFadeOutTime = _fFadeOutTime;
		m_fFadeInTime = _fFadeInTime;
		m_fTimer = 0;

		if (_bFade) {
			FadeManager.Instance.m_bShowLoadingMark = _bShowLoading;
			FadeManager.Instance.fadeScreen(eFadeType.FadeIn, false, _fFadeOutTime, null, 0, m_oFadeColor);
			m_iPhase = ePhase.FadingOut;
		} else {
			load();
		}
	}

	// the screen is black (or no fade was asked): the old scene ends here
	private void load() {
		if (endFade != null) {
			endFade(this, EventArgs.Empty);
		}
		AudioManager.Instance.stopAllSounds();
		AudioManager.Instance.stopAllMusic();
		Application.LoadLevel(m_iLevelToLoad);
		// Loaded makes the next Update start the fade-in, so loadLevel(3, true, 0.5f, 0.5f, false)
		// fades out for 0.5 s, loads, then fades in for 0.5 s.
		m_iPhase = m_bFade ? ePhase.Loaded : ePhase.None;
	}

	void Update() {
		switch (m_iPhase) {
		case ePhase.FadingOut:
			m_fTimer += Time.deltaTime;
			if (m_fTimer >= m_fFadeOutTime) {
				load();
			}
			break;

		case ePhase.Loaded: // first frame of the new scene
			FadeManager.Instance.fadeScreen(eFadeType.FadeOut, false, m_fFadeInTime, null, 0, m_oFadeColor);
			m_iPhase = ePhase.None;
			break;
		}
	}
}
