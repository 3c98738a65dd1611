/*
 * The credits state. onPush initializes the level and player managers, slows time to 0.4 and
 * starts the credits music. Players keep updating until a skip, which switches the camera to its
 * credits-end state. After that, accept or skip, allowed only once m_fTimer passes 2, returns to
 * the main menu.
 */
using InControl;
using UnityEngine;

public class StateCredits : GameState
{		
	/* constructors */
	private StateCredits() {}
	
	/* instance */
	static StateCredits instance = null;
	public static StateCredits Instance {
		get { if (instance == null) { instance = GameObject.Find ("StateCredits").GetComponent<StateCredits>(); } return instance; }
	}
	
			
	/* attributes */
	bool m_bCreditsEnd;
	
	/* methods */	
	override public void onPush()
	{
		LevelManager.Instance.initialize();
		PlayerManager.Instance.initialize();
		
		Time.timeScale = 0.4f;
		
		AudioManager.play( "credits", 1f, false, AudioManager.musicTag );
	}

	override public void update()
	{
		if ( !m_bCreditsEnd ) {
			PlayerManager.Instance.update();
			
			if ( InControlUtils.hasSkipped( InputManager.ActiveDevice ) ) {
				m_bCreditsEnd = true;
				
				CameraPlay.Instance.m_iState = eCameraPlayState.CreditsEnd;
			}
		}
		else {
			// Time.deltaTime is scaled by the 0.4 time scale, so these increments alone reach 2
			// after about 5 real seconds.
			m_fTimer += Time.deltaTime;
			if ( m_fTimer > 2  ) {
				if ( InControlUtils.hasAccepted( InputManager.ActiveDevice ) || InControlUtils.hasSkipped( InputManager.ActiveDevice ) ) {
					goToMainMenu();
				}
			}
		}
	}
	
	public void goToMainMenu()
	{			
		// Restores normal speed before loading so the menu does not run slowed.
		Time.timeScale = 1.0f;
		SceneManager.Instance.loadLevel( Scenes.m_iMenuIndex, true, 1, 1, true );
	}
}	
