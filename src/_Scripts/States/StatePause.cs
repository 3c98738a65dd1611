/*
 * Pause screen that StatePlay pushes over itself. Activation shows the director UI, colors three
 * mission indicators from saved level data, fades the screen and stops enemies and players;
 * deactivation undoes each of these. Escape or resumeGame pops the state and returns to the state
 * below it. The exit and restart callbacks load a scene through SceneManager and tell the
 * achievement manager the level was left.
 */
using UnityEngine;

public class StatePause : GameState {
	public GUIElement m_oDirector;
	public float m_fFadeSpeed = 0.3f;


	private Transform m_oCamera3D;
	public Color m_oFadeColor;


	public GUIElement m_oBool1;
	public GUIElement m_oBool2; 
	public GUIElement m_oBool3;

	public TextMesh m_oTimeToBeat;

	public GameObject m_oLockedLadybugs;



	private StatePause() { }



	private static StatePause instance = null;
	public static StatePause Instance { 
		get {
			if (instance == null) { 
				// Found through a scene object named exactly "StatePause", in the same way as the
				// other state singletons.
				instance = GameObject.Find("StatePause").GetComponent<StatePause>();				
			}
			return instance;
		}
	}

	void Awake() { 
		// Hidden at load so the pause UI only appears once the state is activated.
		UnityUtils.setActiveAll(m_oDirector.gameObject, false);
		UnityUtils.makeVisible(m_oDirector.gameObject, false);
	}

	private void initializeMissions() {
		// Both records are looked up by the loaded scene index, not by the zero-based level index.
		SaveDataLevel sdl = DataManager.Instance.getLevelSavedInfo(Application.loadedLevel);
		LevelInfo li = DataManager.Instance.getLevelInfo(Application.loadedLevel);

		m_oTimeToBeat.text = li.m_fTimeToBeat.ToString("F2");


		// Indicator mapping: Bool1 is the flies goal (miniCollectibles), Bool2 is the ladybugs
		// goal (collectibles) and Bool3 is the time goal.
		if (sdl.miniCollectibles) {
			m_oBool1.setColor(GlobalData.Instance.m_oAchievedColor);
		} else {
			m_oBool1.setColor(GlobalData.Instance.m_oNotAchievedColor);
		}
		
		if (sdl.collectibles) {
			m_oBool2.setColor(GlobalData.Instance.m_oAchievedColor);
		} else {
			m_oBool2.setColor(GlobalData.Instance.m_oNotAchievedColor);
		}

		UnityUtils.makeVisible(m_oLockedLadybugs, !sdl.completed);
		
		// Inclusive comparison, so a saved time equal to the target counts as achieved.
		if (sdl.time <= li.m_fTimeToBeat) {
			m_oBool3.setColor(GlobalData.Instance.m_oAchievedColor);
		} else {
			m_oBool3.setColor(GlobalData.Instance.m_oNotAchievedColor);
		}
			
	}

	public override void activate() { 		
		m_oCamera3D = CameraManager.Instance.m_oCamera.transform;

		UnityUtils.makeVisible(m_oDirector.gameObject, true);
		UnityUtils.setActiveAll(m_oDirector.gameObject, true);

		initializeMissions();
		
		FadeManager.Instance.fadeScreen(eFadeType.FadeIn, true, m_fFadeSpeed, null, 13, new Color[]{m_oFadeColor});		

		// Paired with the (true, false) call in deactivate, which restarts what this call stops.
		LevelManager.Instance.playStopEnemiesAndPlayers(false, false);

	}





	// ------------------ callbacks

	public void exitToMenu() { 
		GlobalData.Instance.m_bSelectLevel = true;
		SceneManager.Instance.loadLevel(Scenes.m_iMenuIndex, true, 1, 1, true);
		AchievementManager.Instance.exitLevel();
	}

	public void restartLevel() { 
		SceneManager.Instance.loadLevel(Application.loadedLevel, true, 1, 1, true);
		AchievementManager.Instance.exitLevel();
	}

	public void resumeGame() { 
		// Popping runs deactivate here and then activate on the state below, normally StatePlay.
		StateManager.Instance.popState();
	}

	public void restartGame() { 		
		SceneManager.Instance.loadLevel(Application.loadedLevel, true, 1, 1, true);
		AudioManager.playMenuSelect();
		AchievementManager.Instance.exitLevel();
	}






	public override void update() {
		m_oDirector.update();
	
		// StatePlay pushes this state on the Escape key-up frame, and this update first runs on a
		// later frame, so the same release does not resume at once.
		if (Input.GetKeyUp(KeyCode.Escape)) { 
			resumeGame();
		}
	}
	
	public override void deactivate() { 
		UnityUtils.makeVisible(m_oDirector.gameObject, false);
		UnityUtils.setActiveAll(m_oDirector.gameObject, false);

		FadeManager.Instance.fadeScreen(eFadeType.FadeOut, true, m_fFadeSpeed, null, 13, new Color[]{m_oFadeColor});		

		LevelManager.Instance.playStopEnemiesAndPlayers(true, false);
	}

	/// <summary>
	/// Only the fade is cleared here; deactivate is not called when the stack is cleared.
	/// </summary>
	public override void onClear() { 
		FadeManager.Instance.clearFade();
	}
}
