/*
 * Level-introduction state. On push it initializes the level, player and enemy managers and then
 * StatePlay, points the play camera at the level, starts a song for the level's world and sets
 * level time back by the intro and ready durations. It also hides collectibles on levels not yet
 * completed, and checkpoints and all collectibles in speed-run mode. While it runs, enemies keep
 * updating; on accept it swaps itself for StatePlay.
 */
using UnityEngine;
using InControl;


public class StateShowLevel : GameState {

	private StateShowLevel() { }
	
	

	
	private static StateShowLevel instance = null;
	public static StateShowLevel Instance { 
		get {
			if (instance == null) { 
				instance = GameObject.Find("StateShowLevel").GetComponent<StateShowLevel>();				
			}
			return instance;
		}
	}
		
	
	
	/// <summary>
	/// The managers are initialized before StatePlay.initializeLevel, which starts them and counts
	/// collectibles.
	/// </summary>
	public override void onPush() {
		LevelManager.Instance.initialize();
		PlayerManager.Instance.initialize();
		EnemyManager.Instance.initialize();

		LevelManager.Instance.initializeSecurityCameras();
		StatePlay.Instance.initializeLevel();

		
		CameraManager.Instance.setCamera(CameraPlay.Instance, 0);		
		CameraPlay.Instance.showLevel();

		// enforce the orientation for all the players
		for (int i = 0; i < PlayerManager.Instance.m_aoPlayers.Length; ++i) { 
			PlayerManager.Instance.m_aoPlayers[i].updateOrientationToCamera();
		}
		
		
		int iIndex = Scenes.getZeroIndexLevel(Application.loadedLevel);
		int iZeroIndexWorld = Scenes.getZeroIndexWorldOfLevel(iIndex);
		
		AudioManager.Instance.playRandomSong(iZeroIndexWorld + 1);
		// Negative offset covering intro and countdown; for example, showLevelTime 3 and readyTime
		// 2 give -5.
		LevelManager.Instance.setAtTime(-(CameraPlay.Instance.showLevelTime + StatePlay.Instance.readyTime));
		
		GlobalData.Instance.m_iZeroIndexPlayerLevel = iIndex;
		// Tells StateLevelCompleted whether this level had already been completed before this run.
		StateLevelCompleted.Instance.m_bPreviouslyCompleted = DataManager.Instance.savedData.m_aoSinglePlayerLevels[iIndex].completed;

		// Runs after initializeLevel has counted collectibles, so hidden objects are still
		// included in the totals.
		if (!StateLevelCompleted.Instance.m_bPreviouslyCompleted) { 
			// hide the big collectible and the gui ladybugs
			GameObject[] aoGOs = GameObject.FindGameObjectsWithTag("collectible");
			for (int i = 0; i < aoGOs.Length; ++i) {
				aoGOs[i].SetActive(false);
			}
		}


		// Speed-run mode also deactivates checkpoints and mini collectibles, again after the
		// totals were counted.
		if (GlobalData.Instance.m_bSpeedRunMode) {
			// no checkpoints, no ladybug, no flies

			GameObject[] aoGOs = GameObject.FindGameObjectsWithTag("checkpoint");
			for (int i = 0; i < aoGOs.Length; ++i) {
				aoGOs[i].SetActive(false);
			}

			GameObject[] aoCollectibles = GameObject.FindGameObjectsWithTag("collectible");
			for (int i = 0; i < aoCollectibles.Length; ++i) {
				aoCollectibles[i].SetActive(false);
			}

			GameObject[] aoMiniCollectibles = GameObject.FindGameObjectsWithTag("miniCollectible");
			for (int i = 0; i < aoMiniCollectibles.Length; ++i) {
				aoMiniCollectibles[i].SetActive(false);
			}
		}

		GlobalData.Instance.setRightTutorials();
	 }

	 


	/// <summary>
	/// Pop then push, so StatePlay takes this state's place and the state below is briefly
	/// reactivated in between.
	/// </summary>
	public void startLevel() { 
		StateManager.Instance.popState();
		StateManager.Instance.addState(StatePlay.Instance);
	}
	
	
	
	
	
	public override void update() {
		EnemyManager.Instance.update();

		if (InControlUtils.hasAccepted(InputManager.ActiveDevice)) {
			startLevel();
			CameraPlay.Instance.startLevel();

			// Skipping the intro replaces the onPush offset with -readyTime alone.
			LevelManager.Instance.setAtTime(-StatePlay.Instance.readyTime);
		}
	}


	
	
	public override void alwaysUpdate() {
		EnemyManager.Instance.render();
	}
	
}
