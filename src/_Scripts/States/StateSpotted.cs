/*
 * Game-over state for a player who has been seen. setSpotted records the player and picks a
 * cinematic from the spotter's name, and setUpDown picks which director and lose animation to use.
 * activate starts the camera effect, the cinematic and the sound, stops enemies and players, and
 * increments the spotted counters. update turns the players to face backward over m_fLoseAnimTime
 * and accepts the action input between 0.3 and 0.8 s to retry; after that, the director UI handles
 * input. tryAgain rolls back and pops back to play.
 */
using InControl;
using UnityEngine;

public class StateSpotted : GameState {	

	public GUIElement m_oDirectorUp;
	public GUIElement m_oDirectorDown;
	/// <summary>
	/// Set by setUpDown; update uses it after 0.8 s, so setUpDown must have run by then.
	/// </summary>
	private GUIElement m_oDirector;

	public float m_fLoseAnimTime = 0.5f;
	
	
	/// <summary>
	/// Set by setSpotted; a spotter name that matches no case leaves the previous value.
	/// </summary>
	private eCinematic m_iReason;
	private Player m_oSpottedPlayer;
	
	
	private Quaternion m_vBackward;
		
	
	
	
	
	
	
	
	private StateSpotted() { }
	
	
	
	private static StateSpotted instance = null;	
	public static StateSpotted Instance { 
		get {
			if (instance == null) { 
				instance = GameObject.Find("StateSpotted").GetComponent<StateSpotted>();				
			}
			return instance;
		}
	}

	
	public override void activate() {
		CameraPlay.Instance.spotted();

		CinematicManager.Instance.play(m_iReason);
		


		

		AudioManager.play("Spotted", 1f, false, "sound", false);

	
		// Rotation that faces world -Z; update turns every player toward it.
		m_vBackward = Quaternion.LookRotation(Vector3.back); // orienta verso la telecamera		
		
		// update the achievements infos
		DataManager.Instance.savedData.m_iTimesSpotted++;
		StatePlay.Instance.m_iSpottedTimes++;
		int iIndex = Scenes.getZeroIndexLevel(Application.loadedLevel);
		// Per-level spotted count, indexed by the zero-based level index.
		DataManager.Instance.savedData.m_aoSinglePlayerLevels[iIndex].spotted++;

		LevelManager.Instance.playStopEnemiesAndPlayers(false, true);
	}

	public void setUpDown(bool _bUp) { 
		// A true _bUp selects the Down director and the Lose animation; false selects Up and
		// LoseUp.
		if (_bUp) { 
			m_oDirector = m_oDirectorDown;
			m_oDirectorUp.gameObject.SetActive(false);
			m_oDirectorDown.gameObject.SetActive(true);

			PlayerManager.Instance.playAnimation(ePlayerAnimations.Lose);
		} else { 

			m_oDirector = m_oDirectorUp;
			m_oDirectorUp.gameObject.SetActive(true);
			m_oDirectorDown.gameObject.SetActive(false);

			PlayerManager.Instance.playAnimation(ePlayerAnimations.LoseUp);
		}
	}


	
	public void setSpotted(Player _oPlayer, GameObject _oSpotter) { 
		m_oSpottedPlayer = _oPlayer;
		
		// Matches the spotter GameObject's exact name.
		switch (_oSpotter.name) { 
		case "securityCameras":
		case "securityCamerasManager":
			m_iReason = eCinematic.SpottedCameras;
			break;
			
		case "robotStatic":
		case "robotWalker":
			m_iReason = eCinematic.SpottedRobot;
			break;

		case "fish":
			m_iReason = eCinematic.SpottedFish;
			break;

		case "ratStatic":
		case "ratWalker":
			Rat oRat = _oSpotter.GetComponent<Rat>();
			// A mutated rat gets the rat cinematic; otherwise the mouse cinematic plays.
			if (oRat.m_bMutated) {
				m_iReason = eCinematic.SpottedRat;
			} else {
				m_iReason = eCinematic.SpottedMouse;
			}			
			break;

		case "flyStatic":
		case "flyWalker":
			m_iReason = eCinematic.SpottedFly;
			break;
		}			
	}
	
	
	public Player getSpottedPlayer() { 
		return m_oSpottedPlayer;
	}
	
	
	
	
	
	
	public void exitToMenu() { 
		GlobalData.Instance.m_bSelectLevel = true;
		SceneManager.Instance.loadLevel(Scenes.m_iMenuIndex, true, 1, 1, true);
		AchievementManager.Instance.exitLevel();
	}
	
	public void restartLevel() { 
		SceneManager.Instance.loadLevel(Application.loadedLevel, true, 1, 1, true);	    	
		AchievementManager.Instance.exitLevel();
	}
	
	public void tryAgain() { 
		PlayerManager.Instance.m_aoPlayers[0].m_oAnimator.Play("Idle : 0");
		
		// -1 means no checkpoint was reached, so the level is fully reinitialized, which also
		// increments StatePlay's attempt count.
		if (CheckpointManager.Instance.m_iCurrentCheckpoint == -1) { // no checkpoints
			StatePlay.Instance.rollback();			
			StatePlay.Instance.initializeLevel();

		} else {
			StatePlay.Instance.rollback();			

		}		
		// Popping after the rollback runs deactivate here, which restores the camera, sound and
		// movement, and reactivates StatePlay.
		StateManager.Instance.popState();
	}
	
	
	
	
	
	
	public override void update() { 
		if (m_fTimer < m_fLoseAnimTime) {		
			Player[] aoPlayers = PlayerManager.Instance.m_aoPlayers;
			for (int i = 0; i < aoPlayers.Length; ++i) {
				// Interpolates from the current rotation each frame, so the turn compounds; for
				// example, at m_fTimer 0.25 of 0.5 each frame covers half the remaining angle.
				aoPlayers[i].transform.rotation = Quaternion.Slerp(aoPlayers[i].transform.rotation, m_vBackward, m_fTimer / m_fLoseAnimTime);
			}	
			
		}
		
		// m_fTimer is advanced by StateManager; action input retries only between 0.3 and 0.8 s,
		// and after that the director UI takes over.
		if (m_fTimer > 0.3f) {
			if (m_fTimer < 0.8f) {
				if (InControlUtils.justPressedAction(InputManager.ActiveDevice)) { 									
					tryAgain();
				}						
			} else {
				m_oDirector.update();
			}
		}

	}


	
	public override void deactivate() {
		CameraPlay.Instance.endSpotted();

		CinematicManager.Instance.stopCurrent();


		// Stops all sounds, including the spotted sound started in activate.
		AudioManager.Instance.stopAllSounds();

		LevelManager.Instance.playStopEnemiesAndPlayers(true, false);



		// Both directors are hidden, whichever one setUpDown chose.
		m_oDirectorUp.gameObject.SetActive(false);
		m_oDirectorDown.gameObject.SetActive(false);
	}
}
