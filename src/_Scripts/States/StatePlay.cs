/*
 * Gameplay state for a level. A countdown plays the Ready and Go animations, and once it passes
 * readyTime the level starts at the first checkpoint, with players, level and checkpoints updated
 * while play time accumulates. Picked flies and ladybugs are counted against totals found by tag
 * at level initialization. HUD markers show as achieved when saved data or the current run meets a
 * goal. The Start button or Escape pushes StatePause. sdl and li are set in Awake only for level
 * scenes, and the methods that read them assume one.
 */
using UnityEngine;
using InControl;

public class StatePlay : GameState {
	/// <summary>
	/// Reset by initializeLevel and onPush, advanced only while in play, and shown on the HUD.
	/// </summary>
	[HideInInspector]public float m_fPlayTimer = 0;
	/// <summary>
	/// Only ever increases in update; the Ready, Go and start checks compare it with readyTime.
	/// </summary>
	public float m_fCountdownTimer = 0;
	public float readyTime = 2;
		
	/// <summary>
	/// Set true once the countdown passes readyTime; it is reset only in Awake.
	/// </summary>
	private bool m_bInPlay = false;
		
	/// <summary>
	/// Incremented on each initializeLevel; once it is above 1, the Go animation plays without
	/// waiting for readyTime.
	/// </summary>
	private int m_iLifesSpent = 0;	
	
	public int m_iSpottedTimes;
	public int m_iFliesEaten;
	public int m_iColorChanges;	
	public bool m_bButtonUsed;

	
	public GameObject m_oCountdown;	
	public GUIAnimator m_oReady;
	public GUIAnimator m_oGo;
	public int titleSize = 50;
	public float titleY = 0.5f;
	public TextMesh m_oReadyText;
	
	
	private int m_iPickedLadybugs = 0;
	private int m_iPickedFlies = 0;
	public int m_iStartingLadybugs = 0;
	public int m_iStartingFlies = 0;
	
	public GameObject m_oPlayUI;


	// ui
	public TextMesh m_oLevelNumber;
	public TextMesh m_oCurrentTime;
	public TextMesh m_oBeatTimeText;
	public TextMesh m_oFliesText;
	public TextMesh m_oLadybugText;

	public GUIElement m_oGUITime;
	public GUIElement m_oGUIFlies;
	public GUIElement m_oGUILadybugs;

	public GameObject m_oLockedLadybugs;
	






	private StatePlay() { }



	private static StatePlay instance = null;
	public static StatePlay Instance { 
		get {
			if (instance == null) { 
				instance = GameObject.Find("StatePlay").GetComponent<StatePlay>();				
			}
			return instance;
		}
	}

	void Awake() {		
		m_bInPlay = false;

		// Outside the level range, sdl and li stay null.
		int iIndex = Scenes.getZeroIndexLevel(Application.loadedLevel);
		 if (iIndex < 0 || iIndex >= Scenes.m_iLevels) { // prevent error when I am in the main menu
			return; 
		}

		sdl = DataManager.Instance.getLevelSavedInfo(Application.loadedLevel);
		li = DataManager.Instance.getLevelInfo(Application.loadedLevel);
	}

	private SaveDataLevel sdl;
	private LevelInfo li;


	public void addPickedLadyBugs(int _i) { 
		m_iPickedLadybugs += _i;

		// Achieved if already saved or if every ladybug counted at start has been picked; for
		// example, starting with 3 and picking 3.
		setUIMarker(m_oGUILadybugs, sdl.collectibles || m_iPickedLadybugs == m_iStartingLadybugs);
	}
	
	public void addPickedFlies(int _i) { 
		m_iPickedFlies += _i;

		setUIMarker(m_oGUIFlies, sdl.miniCollectibles || m_iPickedFlies == m_iStartingFlies);
	}







	// ------ level management
	public void initializeLevel() {
		// Markers go back to their saved state before the per-run counters are reset.
		checkUIMarkersSaveData();

		PlayerManager.Instance.start();
		LevelManager.Instance.start();
		EnemyManager.Instance.start();
		
		CheckpointManager.Instance.initialize();
		
		m_fPlayTimer = 0;
		m_iLifesSpent++;	


		// achievements
		m_iFliesEaten = 0;
		m_iSpottedTimes = 0;
		m_iColorChanges = 0;
		m_bButtonUsed = false;



		

		// FindGameObjectsWithTag returns only active objects, so these totals depend on which
		// objects are active when this runs.
		m_iStartingLadybugs = GameObject.FindGameObjectsWithTag("collectible").Length; 
		m_iStartingFlies = GameObject.FindGameObjectsWithTag("miniCollectible").Length;
	}

	public void checkUIMarkersSaveData() {
		setUIMarker(m_oGUIFlies, sdl.miniCollectibles);
		setUIMarker(m_oGUILadybugs, sdl.collectibles);
		// Inclusive, as in the pause screen: equal to the target counts as achieved.
		setUIMarker(m_oGUITime, sdl.time <= li.m_fTimeToBeat);
	}

	public void setUIMarker(GUIElement _oElement, bool _b) { 
		if (_b) { 
			_oElement.setColor(GlobalData.Instance.m_oAchievedColor);
		} else { 
			// The lighter not-achieved color is used here, unlike the pause screen.
			_oElement.setColor(GlobalData.Instance.m_oNotAchievedColorLighter);
		}
	}


	public void startLevel() {
		CheckpointManager.Instance.activateCheckpoint(null);
	}
	
	public void rollback() { 
		CheckpointManager.Instance.rollback();
	}
	





	public override void onPush() {
		m_fPlayTimer = 0;
		m_oReady.update();
		m_oGo.update();

		if (GlobalData.Instance.m_bSpeedRunMode) { // it's a level of the speed run mode 
			int iIndex = Scenes.getZeroIndexLevel(Application.loadedLevel);
			// Speed-run levels show "beat" followed by the level's speed-run time instead of
			// "ready?".
			m_oReadyText.text = "beat " + DataManager.Instance.fixedData.m_aoLevelInfos[iIndex].m_fSpeedRunTime;

		} else { 
			m_oReadyText.text = "ready?";
		}
	}


	void makePlayUIVisible(bool _b) {
		// The object is always set active; hiding goes through makeVisible only, so the UI stays
		// active while invisible.
		m_oPlayUI.SetActive(true);
		UnityUtils.makeVisible(m_oPlayUI, _b);
		UnityUtils.makeVisible(m_oGUITime, _b);
		UnityUtils.makeVisible(m_oGUIFlies, _b);
		UnityUtils.makeVisible(m_oGUILadybugs, _b);
		// The locked-ladybug marker is shown only until the level has been completed once.
		UnityUtils.makeVisible(m_oLockedLadybugs, _b && !sdl.completed);

	}


	
	
	public override void activate() { 
		UnityUtils.makeVisible(m_oCountdown, true);
		makePlayUIVisible(true);
	}
	
	public override void deactivate() {
		UnityUtils.makeVisible(m_oCountdown, false);
		makePlayUIVisible(false);
	}
	
	
	
	
	
	
	// ========== update
	public override void update() {
		// Total game time also accrues during the countdown, because it is added before the
		// m_bInPlay check.
		DataManager.Instance.savedData.m_fTotalGameTime += Time.deltaTime;

		m_fCountdownTimer += Time.deltaTime;

		// custom update
		m_oReady.update();
		m_oGo.update();


		// The "off" check makes playAnim fire only while the animation is off, not on every frame.
		if (m_fCountdownTimer >= 0 && m_oReady.m_oCurrentAnimation.m_sName == "off") { 
			m_oReady.playAnim("start");
		}


		// On the first attempt Go waits for readyTime; on later attempts it plays immediately.
		if (m_iLifesSpent > 1 || m_fCountdownTimer > readyTime) { 
			if (m_oGo.m_oCurrentAnimation.m_sName == "off") { 
				m_oGo.playAnim("start");
			}
		}

		// start the game
		if (!m_bInPlay) { 
			// For example, with readyTime 2 the first frame where the countdown exceeds 2 starts
			// the level, once.
			if (m_fCountdownTimer > readyTime) {
				m_bInPlay = true;
				startLevel();
			}
		}
		


		// update the states
		if (m_bInPlay) {
			PlayerManager.Instance.update();
			m_fPlayTimer += Time.deltaTime;
			
			LevelManager.Instance.update();
			CheckpointManager.Instance.update();
		}
		
		
		// Enemies update even during the countdown, before play starts.
		EnemyManager.Instance.update();






		// uscita dallo state
		if (InputManager.ActiveDevice.GetControl(InputControlType.Start).WasPressed ||
		    Input.GetKeyUp(KeyCode.Escape)) {
			// Pushing pause deactivates this state, which then only receives backgroundUpdate and
			// alwaysUpdate.
			StateManager.Instance.addState(StatePause.Instance);
		}
	

	}
	
	


	public void doPause() { 
		StateManager.Instance.addState(StatePause.Instance);
	}
	
	
	
	
	/// <summary>
	/// Runs every frame, even when another state is on top, so enemies stay drawn under pause and
	/// spotted screens.
	/// </summary>
	public override void alwaysUpdate() {
		EnemyManager.Instance.render();
	}
	
	
	
	
	
	// ============ gui
	
	public override void onGUI() {
		// Returns early outside level scenes, where li and sdl are null.
		int iIndex = Scenes.getZeroIndexLevel(Application.loadedLevel);
		if (iIndex < 0 || iIndex >= Scenes.m_iLevels) { // prevent the error when I am in the main menu
			return;
		}

		int i = iIndex + 1;
		// Zero-pads the level number: index 8 gives "Level 09" and index 9 gives "Level 10".
		if (i < 10) {
			m_oLevelNumber.text = "Level 0" + i;
		}  else {
			m_oLevelNumber.text = "Level " + i;
		}






		m_oCurrentTime.text = m_fPlayTimer.ToString("F2");
		m_oBeatTimeText.text = li.m_fTimeToBeat.ToString("F2");
		m_oFliesText.text = m_iPickedFlies.ToString() + "/" + m_iStartingFlies.ToString();
		// The ladybug counter stays blank until the level has been completed once.
		if (sdl.completed) { 
			m_oLadybugText.text = m_iPickedLadybugs.ToString() + "/" + m_iStartingLadybugs.ToString();
		} else { 
			m_oLadybugText.text = string.Empty;
		}
	}
}
