/*
 * Keeps a stack of GameState components in a list, where the last element is the active state, and
 * drives the stack from Unity's Update and OnGUI. Awake does global setup once per run, guarded by
 * a static flag: input, audio, saved data, screen resolution, quality and volume. Start then
 * pushes the state found on the scene's StateInitializer object. Each frame, states below the top
 * get backgroundUpdate, the top gets update and a timer tick unless updating is stopped, every
 * state gets alwaysUpdate, and then the camera, input and achievement managers update. addState
 * and popState pair deactivate and activate with onPush and onPop, and activation copies the
 * state's application state so isGamePlaying follows the top state.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using InControl;

public class StateManager : MonoBehaviour {
	/// <summary>
	/// Copied from each newly activated state in activateState; isGamePlaying only compares it with
	/// Playing.
	/// </summary>
	private eApplicationState m_iApplicationState;
	/// <summary>
	/// Static, so once set it stays true for every StateManager created afterwards, and Awake's
	/// global setup runs a single time.
	/// </summary>
	public static bool m_bBaseInitialization = false;
	/// <summary>
	/// When true, Update skips the top state's update and timer tick; addState resets it to false.
	/// </summary>
	public bool m_bStopUpdating = false;

	private List<GameState> m_aoGameStates = new List<GameState>();
	
	public bool m_bFirstUpdateAfterLoading = true;

	private StateManager() { }

	
	
	
	/// <summary>
	/// Cached on first access by finding a scene object named exactly "StateManager"; if none
	/// exists, GetComponent is called on null and throws.
	/// </summary>
	private static StateManager instance = null;	
	public static StateManager Instance { 
		get {
			if (instance == null) { 
				instance = GameObject.Find("StateManager").GetComponent<StateManager>();				
			}
			return instance;
		}
	}


	/// <summary>
	/// The top of the stack is the last list element; an empty list makes the index -1 and the
	/// indexer throws.
	/// </summary>
	public GameState getCurrentState() {
		return m_aoGameStates[m_aoGameStates.Count - 1];
	}

	/// <summary>
	/// Compares exact types, so a state whose type derives from _oType does not match.
	/// </summary>
	public bool isCurrentStateOfType(Type _oType) { 
		return getCurrentState().GetType() == _oType;
	}

	public bool isState(GameState _oState) { 
		return m_aoGameStates[m_aoGameStates.Count - 1] == _oState;			
	}
		
	public bool isGamePlaying() {
		return m_iApplicationState == eApplicationState.Playing;
	}


	void Awake() {
		if (m_bBaseInitialization == false) { 
			// this part is called only once in the life of the game
			m_bBaseInitialization = true;			

			LayerManager.initialize();
			MyInputManager.initialize();
			InControl.InputManager.Setup();
			InControl.InputManager.AttachDevice( new UnityInputDevice(new SpyChameleonProfile()));
			UnityUtils.initialize();
			AudioManager.Instance.initialize();
			initializeDataAndSettings();
		}
	}



	private void initializeDataAndSettings() {
		// the data are loaded here, but maybe should be lalready initialized in another scene
		DataManager.Instance.load();
		DataManager.Instance.initSaveData();
		DataManager.Instance.initFixedData();
		

		// Index of the last entry in Screen.resolutions, which this method treats as the best
		// resolution.
		int bestResolution = Screen.resolutions.Length - 1;

		// First session: start windowed at the best resolution and store that choice in saved
		// data.
		if (DataManager.Instance.m_bCreatedThisSession) {
			Screen.SetResolution(Screen.resolutions[bestResolution].width, Screen.resolutions[bestResolution].height, false);
			DataManager.Instance.savedData.m_bFullScreen = false;
			DataManager.Instance.savedData.m_iResolutionWidth = Screen.resolutions[bestResolution].width;
			DataManager.Instance.savedData.m_iResolutionHeight = Screen.resolutions[bestResolution].height;
		} else {
			bool fullScreen = DataManager.Instance.savedData.m_bFullScreen;
			int width = DataManager.Instance.savedData.m_iResolutionWidth;
			int height = DataManager.Instance.savedData.m_iResolutionHeight;

			// if the user is wanting fullscreen then make sure that the save fileInfo contains information for the max width for the current monitor
			// this prevents "fake" fullscreeen on very high resolution monitors
			if (fullScreen) {
				if (width != Screen.resolutions[bestResolution].width || height != Screen.resolutions[bestResolution].height) { 
					fullScreen = false;
					DataManager.Instance.savedData.m_bFullScreen = false;
				}
			}


			// The saved size must match a listed resolution; each matching entry, such as the same
			// size at several refresh rates, calls SetResolution again with the same values.
			bool hasFoundResolution = false;
			for (int i = 0; i < Screen.resolutions.Length; ++i) {
				int nativeWidth = Screen.resolutions[i].width;
				int nativeHeight = Screen.resolutions[i].height;
				if (DataManager.Instance.savedData.m_iResolutionWidth == nativeWidth &&
			    	DataManager.Instance.savedData.m_iResolutionHeight == nativeHeight) {
					Screen.SetResolution(width, height, fullScreen);
					hasFoundResolution = true;
				}
			}

			// No saved size matched, so reset to windowed at the best resolution and overwrite the
			// saved values.
			if (!hasFoundResolution) {
				Screen.SetResolution(Screen.resolutions[bestResolution].width, Screen.resolutions[bestResolution].height, false);
				DataManager.Instance.savedData.m_bFullScreen = false;
				DataManager.Instance.savedData.m_iResolutionWidth = Screen.resolutions[bestResolution].width;
				DataManager.Instance.savedData.m_iResolutionHeight = Screen.resolutions[bestResolution].height;
			}
		}

		
		// Runs on both branches, after the resolution has been settled.
		QualitySettings.SetQualityLevel(DataManager.Instance.savedData.m_iQualityLevel);
		AudioManager.Instance.setVolume(DataManager.Instance.savedData.m_fMusicVolume, "music");
		AudioManager.Instance.setVolume(DataManager.Instance.savedData.m_fSoundVolume, "sound");
	}
	


	void Start() {
		useStateInitializer();
		CameraManager.Instance.useCameraInitializer();
	}
	
	
	
	
	
	/// <summary>
	/// Pushes the GameState on the same GameObject as the StateInitializer; without one it only
	/// logs, and the stack stays empty.
	/// </summary>
	public void useStateInitializer() {
		StateInitializer oStateInitializer = (StateInitializer)FindObjectOfType(typeof(StateInitializer));		
		if (oStateInitializer == null) { 
			DebugUtils.logError("No GameObject with StateInitializer in this scene.");
			return; 
		}
		
		
		GameState oState = oStateInitializer.GetComponent<GameState>();
		addState(oState);
	}
	


	void Update() {
		// various check and init after loading the scene

		if (m_bFirstUpdateAfterLoading) { 
			GlobalData.Instance.firstUpdateAfterLoading();			
			m_bFirstUpdateAfterLoading = false;
		}
		

		
		// Despite its name, this holds the index of the top state, and it is -1 when the list is
		// empty.
		int iNumStates = m_aoGameStates.Count - 1;
		DebugUtils.assert(iNumStates >= 0, "state list is empty");
		
		// run background updates
		for (int i = 0; i < iNumStates; ++i) {
			m_aoGameStates[i].backgroundUpdate();						
		}

		
		// run normal updates (only the first, last state)
		if (!m_bStopUpdating) { 
			m_aoGameStates[iNumStates].update();


			// update the timer of the state
			iNumStates = m_aoGameStates.Count - 1;
			if (iNumStates > - 1) { 
				m_aoGameStates[iNumStates].m_fTimer += Time.deltaTime;
			}
		}
		

		// run always update
		for (int i = 0; i < m_aoGameStates.Count; ++i) {
			m_aoGameStates[i].alwaysUpdate();						
		}

		
		CameraManager.Instance.update();
		MyInputManager.update();
		InControl.InputManager.Update();
		AchievementManager.Instance.update();
	}
	
	

	/// <summary>
	/// Only the top state draws GUI; an empty stack makes the index -1 and throws.
	/// </summary>
	void OnGUI() {
		int iNumStates = m_aoGameStates.Count - 1;
		m_aoGameStates[iNumStates].onGUI();
	}
	

	/// <summary>
	/// The state is activated first, and then its application state is copied for isGamePlaying.
	/// </summary>
	private void activateState(GameState oGameState) { 
		oGameState.activate();
		m_iApplicationState = oGameState.m_iApplicationState;
	}
	



	public void addState(GameState oGameState) { 
		m_bStopUpdating = false;
		DebugUtils.assert(oGameState != null, "the state gameObject was not found");
		
		
		// deactivate the current state (last in the list)
		int iIndex = m_aoGameStates.Count - 1;
		if (iIndex >= 0) { 			
			m_aoGameStates[iIndex].deactivate();

		}


		// The timer is reset, and onPush and activate run before the Add, so during those calls
		// getCurrentState still returns the previous top.
		oGameState.m_fTimer = 0;
		oGameState.onPush();
		activateState(oGameState);		
		
		// addState in the state manager
		m_aoGameStates.Add(oGameState);

	}
	
	
	
	
	/// <summary>
	/// An empty stack makes the index -1 and throws.
	/// </summary>
	public void popState() { 
		int iLastIndex = m_aoGameStates.Count - 1;
		
		// deactivate the last state
		m_aoGameStates[iLastIndex].deactivate();		
		m_aoGameStates[iLastIndex].onPop();
		
		// remove the last state from the states list
		m_aoGameStates.RemoveAt(iLastIndex);
		
		// activate the new last state
		if (m_aoGameStates.Count > 0) { 
			// After RemoveAt, iLastIndex - 1 is the new last index; for example, three states give
			// iLastIndex 2, and index 1 is reactivated. The revealed state gets activate but not
			// onPush.
			activateState(m_aoGameStates[iLastIndex - 1]); // -1 perche ho appena fatto removeAt
		}
	}

	/// <summary>
	/// Calls onClear from top to bottom without deactivate, then empties the list.
	/// </summary>
	public void clearStates() { 
		for (int i = m_aoGameStates.Count - 1; i >= 0; --i) { 
			m_aoGameStates[i].onClear();
		}
		
		m_aoGameStates.Clear();
	}
}
