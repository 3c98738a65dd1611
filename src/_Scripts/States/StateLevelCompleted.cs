/*
 * The end-of-level screen. activate updates the level's saved record (completed, best time,
 * collectible counts) unless the scene index is 0. It also picks music, checks achievements,
 * colours the three result markers and sets up the "new" badges, whose enable calls share
 * m_fNewAnimationsTotalTime by ref. On a world's last level it also attaches the mission cinematic
 * to the camera. update drives the GUI animators and starts the badges after
 * m_fNewAnimationStartTime. It shows the buttons once m_fTimer passes both the badge total and the
 * cinematic length. Each button action loads a scene and subscribes afterEndFade, which detaches
 * the cinematic after the fade.
 */
using System;
using InControl;
using UnityEngine;

public class StateLevelCompleted : GameState
{	
	/* constructors */
	private StateLevelCompleted() {}
	
	/* instance */
	static StateLevelCompleted instance = null;
	public static StateLevelCompleted Instance {
		get { if (instance == null) { instance = GameObject.Find ("StateLevelCompleted").GetComponent<StateLevelCompleted>(); } return instance; }
	}

	/* attributes */
	public GameObject m_oDirector;
	public GUIElement m_oLevelCompletedDirector;
	public GUIAnimator m_oLevelCompletedAnimator;
	
	public GameObject m_oButtonsDirector;
	public GUIAnimator m_oLevelCompletedButtonsAnimator;
	
	public GUIElement m_oBool1;
	public GUIElement m_oBool2;
	public GUIElement m_oBool3;
	
	public TextMesh m_oTime;
	public TextMesh m_oTimeToBeat;
	public TextMesh m_oTimeBest;
	public GameObject m_oUnlocked;
	
	public Transform m_oLevelNumberObject;
	public TextMesh m_oLevelNumber;
	public LevelCompletedNew m_oNewCompleted;
	public LevelCompletedNew m_oNewBestTime;
	public LevelCompletedNew m_oNew1;
	public LevelCompletedNew m_oNew2;
	public LevelCompletedNew m_oNew3;
	
	public float m_fNewAnimationTime = 0.5f;
	float m_fNewAnimationsTotalTime;

	public GameObject m_oNewLevelsUnlocked;
	
	/// <summary>
	/// When false, ladybug progress is not recorded, no best time is shown, and the completion
	/// badge is enabled.
	/// </summary>
	public bool m_bPreviouslyCompleted;
	public bool m_bButtonsShown;
	/// <summary>
	/// Set false only in activate, and nothing shown resets it.
	/// </summary>
	bool m_bNextEnabled = true;
	public bool m_bNewAnimationStarted = false;
	
	public float m_fNewAnimationStartTime = 0.4f;
	
	/// <summary>
	/// Stays 0 unless a world's last level is completed for the first time. In that case the
	/// buttons wait for the full "start" clip.
	/// </summary>
	float m_fMissionCinematicTime = 0;
	bool m_bApplauseDone = false;
	
	/* methods */
	override public void activate()
	{
		UnityUtils.makeVisible( m_oDirector, true );
		
		m_oLevelCompletedAnimator.playAnim( "enter" );
		UnityUtils.makeVisible( m_oLevelCompletedAnimator.gameObject, true );
		
		EnemyManager.Instance.levelCompleted();
		
		/* update single player savedata */			
		if ( Application.loadedLevel != 0 ) {
			SaveData data = DataManager.Instance.savedData;
			
			SaveDataLevel info = DataManager.Instance.getLevelSavedInfo( Application.loadedLevel );			
			LevelInfo level = DataManager.Instance.getLevelInfo( Application.loadedLevel );
		
			float time = StatePlay.Instance.m_fPlayTimer;
					
			/* set each bool for the level */						
			bool wasDone = info.time <= level.m_fTimeToBeat;
			bool wasCollectibles = info.collectibles;
			bool wasMiniCollectibles = info.miniCollectibles;
			// Computed before info.time is overwritten. A stored 30.0 and a run of 28.5 give true,
			// and info.time becomes 28.5.
			bool bestTime = time < info.time;	
			
			info.completed = true;				
			if ( time < info.time ) {
				info.time = time;
			}

			// Speed-run mode records completion and time but no collectible progress.
			if ( !GlobalData.Instance.m_bSpeedRunMode ) {			
				if ( m_bPreviouslyCompleted ) {								
					if ( !info.collectibles ) {
						int remainingLadybugs = GameObject.FindGameObjectsWithTag("collectible").Length;
						info.collectibles = remainingLadybugs == 0;
						
						// Collected items are counted as the starting count minus the tagged
						// objects still in the scene. Starting with 5 and leaving 1 gives 4, which
						// is stored only if it beats the saved count.
						int collected = StatePlay.Instance.m_iStartingLadybugs - remainingLadybugs;
						if ( collected > info.ladybugs ) {
							info.ladybugs = collected;
						}
					}

					UnityUtils.makeVisible( m_oUnlocked, false );
				}
				
				if ( !info.miniCollectibles ) { 
					int remainingFlies = GameObject.FindGameObjectsWithTag("miniCollectible").Length;
					info.miniCollectibles = remainingFlies == 0;
					
					int collected = StatePlay.Instance.m_iStartingFlies - remainingFlies;
					if ( collected > info.miniFlies ) {
						info.miniFlies = collected;
					}
				}
			}
			
			/* determine the world we are in and activate spotted mission */ 			
			int currentLevel = Scenes.getOneIndexLevel(Application.loadedLevel);
			
			// currentLevel is one-based, while the world lookup takes a zero-based index. The
			// modulo gives 0 for a level at an exact multiple of m_iLevelsPerWorld.
			int zeroIndexWorld = Scenes.getZeroIndexWorldOfLevel(currentLevel-1);
			int levelInWorld = currentLevel % Scenes.m_iLevelsPerWorld;
		
			int fliesComplete = StatsHelper.completedFliesAtWorld( zeroIndexWorld );
						
			/* set the level index in gui */
			int num = Scenes.getOneIndexLevel(Application.loadedLevel);			
			
			// Pads to two digits, so 7 shows as "07" and 12 as "12".
			if ( num < 10 ) {
				m_oLevelNumber.text = "0" + num.ToString();
			}
			else {
				m_oLevelNumber.text = num.ToString();
			}			
			
			if ( Scenes.isWorldsLastLevel( Application.loadedLevel ) ) {
				AudioManager.Instance.stopAllMusic();
				AudioManager.play( "endMission", 1, false, "music" );
				
				m_oLevelNumber.text = string.Empty;
				
				UnityUtils.makeVisible( m_oLevelNumberObject, false );
			}
			else {
				AudioManager.Instance.stopAllMusic();
				AudioManager.play( "endLevel", 1, true, "music" );				
			}
						
			/* update special achievements */			
			StatsHelper.checkSpecialAchievements( num, StatePlay.Instance.m_iColorChanges, StatePlay.Instance.m_iFliesEaten, info.collectibles, time, StatePlay.Instance.m_bButtonUsed );			
			AchievementManager.Instance.exitLevel();
			
			/* activate boolean gui */
			m_oNewCompleted.enable( !m_bPreviouslyCompleted, ref m_fNewAnimationsTotalTime );
			
			m_oTime.text = time.ToString("F2");
			
			if ( !m_bPreviouslyCompleted ) {
				m_oTimeBest.text = string.Empty;
				m_oNewBestTime.enable( false, ref m_fNewAnimationsTotalTime );
			}
			else {
				m_oTimeBest.text = info.time.ToString("F2");
				m_oNewBestTime.enable( bestTime, ref m_fNewAnimationsTotalTime );
			}
			
			// The banner shows in two cases. One is when this run first collects all flies and the
			// world's fly total reaches 2 or 6. The other is when a first completion brings the
			// world's completed levels to 12. These match the thresholds that gate Next below.
			UnityUtils.makeVisible( m_oNewLevelsUnlocked,
				(info.miniCollectibles && !wasMiniCollectibles && (fliesComplete == 2 || fliesComplete == 6)) ||
				(!m_bPreviouslyCompleted && StatsHelper.completedLevelsAtWorld( zeroIndexWorld ) == 12));
			
			// Flies drive m_oNew1 and m_oBool1, the target time drives m_oNew2 and m_oBool3, and
			// ladybugs drive m_oNew3 and m_oBool2.
			if ( info.miniCollectibles == true ) {
				m_oNew1.enable( !wasMiniCollectibles, ref m_fNewAnimationsTotalTime );
				m_oBool1.setColor( GlobalData.Instance.m_oAchievedColor );
			}
			else {
				m_oNew1.enable( false, ref m_fNewAnimationsTotalTime );
				m_oBool1.setColor( GlobalData.Instance.m_oNotAchievedColor );
			}
			m_oTimeToBeat.text = level.m_fTimeToBeat.ToString("F2");
			if ( time <= level.m_fTimeToBeat ) {
				m_oNew2.enable( !wasDone, ref m_fNewAnimationsTotalTime );
				m_oBool3.setColor( GlobalData.Instance.m_oAchievedColor );
			}
			else {
				m_oNew2.enable( false, ref m_fNewAnimationsTotalTime );
				// A slow run still shows the time marker as achieved if the stored best already
				// met the target.
				if ( info.time <= level.m_fTimeToBeat ) {
					m_oBool3.setColor( GlobalData.Instance.m_oAchievedColor );
				}
				else {
					m_oBool3.setColor( GlobalData.Instance.m_oNotAchievedColor );
				}
			}
			if ( info.collectibles == true ) {
				m_oNew3.enable( !wasCollectibles, ref m_fNewAnimationsTotalTime );
				m_oBool2.setColor( GlobalData.Instance.m_oAchievedColor );
			}
			else {
				m_oNew3.enable( false, ref m_fNewAnimationsTotalTime );
				m_oBool2.setColor( GlobalData.Instance.m_oNotAchievedColor );
			}
			
			/* special puppy/other check here */
			if ( levelInWorld == 5 && fliesComplete < 2 ) {				
				m_bNextEnabled = false;
			}
			else if ( levelInWorld == 10 && fliesComplete < 6 ) {
				m_bNextEnabled = false;
			}
			else if ( levelInWorld == 14 && StatsHelper.completedLevelsAtWorld( zeroIndexWorld ) < 12 ) {				
				m_bNextEnabled = false;
			}
			
			if ( !m_bNextEnabled ) {
				GameObject buttonA = GameObject.Find( "buttonA" );	
				buttonA.SetActive( false );						
			}						
		}
				
		// Runs even for scene 0, and needs an object named "-missionCinematic" in the scene.
		if ( Scenes.isWorldsLastLevel( Application.loadedLevel ) ) {			
			GameObject obj = GameObject.Find( "-missionCinematic" );			
			Animation animation = obj.GetComponent<Animation>();
			animation.Play("start");			
			
			UnityUtils.attachTo( obj.transform, CameraManager.Instance.m_oCamera.transform, true, true );
			// After attaching, the object is turned 180 degrees around its own up axis.
			obj.transform.RotateAround( obj.transform.position, obj.transform.up, 180 );
			
			if ( m_bPreviouslyCompleted ) {
				m_fMissionCinematicTime = 0;
			}
			else {
				AnimationClip clip = animation.GetClip("start");
				m_fMissionCinematicTime = clip.length;
			}
		}
		
		// Badge renderers are switched off after the enable calls above.
		m_oNewCompleted.m_oNewRenderer.enabled = false;
		m_oNewBestTime.m_oNewRenderer.enabled = false;
		m_oNew1.m_oNewRenderer.enabled = false;
		m_oNew2.m_oNewRenderer.enabled = false;
		m_oNew3.m_oNewRenderer.enabled = false;
	}

	override public void update()
	{				
		m_oLevelCompletedDirector.update();
		m_oLevelCompletedAnimator.update();		
		m_oLevelCompletedButtonsAnimator.update();
		
		// Applause plays once, after 10 seconds, only on a world's last level.
		if ( !m_bApplauseDone && m_fTimer > 10 && Scenes.isWorldsLastLevel( Application.loadedLevel ) ) {
			AudioManager.play( "applause", 1, false, "music" );
			m_bApplauseDone = true;
		}
		
		if ( m_fTimer > m_fNewAnimationStartTime ) {	
			// Badge animators refresh their initial data once, on the first frame past the start
			// time. After that, each badge is updated every frame with m_fTimer.
			if ( !m_bNewAnimationStarted ) {
				m_bNewAnimationStarted = true;
				
				m_oNewCompleted.m_oAnimator.updateInitialData();
				m_oNewBestTime.m_oAnimator.updateInitialData();
				m_oNew1.m_oAnimator.updateInitialData();
				m_oNew2.m_oAnimator.updateInitialData();
				m_oNew3.m_oAnimator.updateInitialData();
			}
			
			m_oNewCompleted.update( m_fTimer );
			m_oNewBestTime.update( m_fTimer );
			m_oNew1.update( m_fTimer );
			m_oNew2.update( m_fTimer );
			m_oNew3.update( m_fTimer );
		}
		
		
		if ( m_fTimer > m_fNewAnimationsTotalTime && m_fTimer > m_fMissionCinematicTime ) {			
			if ( !m_bButtonsShown ) {
				m_bButtonsShown = true;
				
				UnityUtils.makeVisible( m_oButtonsDirector, true );								
				m_oLevelCompletedButtonsAnimator.playAnim( "enter" );
			}
			
			// Only one action runs per frame, checked in this order: Next when enabled, then
			// restart, then menu.
			if ( m_bNextEnabled && InputManager.ActiveDevice.Action1.WasPressed ) {
				doNextLevel();
			}
			else if ( InputManager.ActiveDevice.Action4.WasPressed ) {
				doRestart();
			}
			else if ( InputManager.ActiveDevice.Action2.WasPressed || Input.GetKeyDown( KeyCode.Escape ) ) {
				doGoToMenu();
			}	
		}
	}

	public void doNextLevel()
	{
		AudioManager.playMenuSelect();
		
		if ( Scenes.isWorldsLastLevel( Application.loadedLevel ) ) {
			int zeroLevelIndex = Scenes.getZeroIndexLevel( Application.loadedLevel );			
			int zeroIndexWorld = Scenes.getZeroIndexWorldOfLevel( zeroLevelIndex );
			
			// Worlds below index 4 return to the menu with the next level preselected.
			// GlobalData.firstUpdateAfterLoading uses the index and flag set here.
			if ( zeroIndexWorld < 4) {
				GlobalData.Instance.m_iZeroIndexPlayerLevel = zeroLevelIndex + 1;
				SceneManager.Instance.loadLevel( Scenes.m_iMenuIndex, true, 1, 1, true );
				
				GlobalData.Instance.m_bSelectLevel = true;
				
				AudioManager.playMenuSelect();
			}
			else {
				SceneManager.Instance.loadLevel( 78, true, 1, 1, true );
			}
			
			
		}
		else {
			loadNextLevel();
		}
		
		// afterEndFade removes itself. A new delegate for the same method and target compares
		// equal, so the -= in afterEndFade matches this one.
		SceneManager.Instance.endFade += new EventHandler( afterEndFade );
	}
	
	public void doRestart()
	{
		SceneManager.Instance.loadLevel( Application.loadedLevel, true, 1, 1, true );
		AudioManager.playMenuSelect();
		
		SceneManager.Instance.endFade += new EventHandler( afterEndFade );
	}
	
	public void doGoToMenu()
	{	
		SceneManager.Instance.loadLevel( Scenes.m_iMenuIndex, true, 1, 1, true );
		// The menu reopens on whatever level index GlobalData already holds.
		GlobalData.Instance.m_bSelectLevel = true;
					
		AudioManager.playMenuSelect();
			
		SceneManager.Instance.endFade += new EventHandler( afterEndFade );
	}
	
	public void afterEndFade( object o, EventArgs e )
	{
		deattachCinematic();
		
		SceneManager.Instance.endFade -= new EventHandler( afterEndFade );
	}
	
	private void deattachCinematic()
	{
		GameObject obj = GameObject.Find( "-missionCinematic" );
		if ( obj != null ) {
			UnityUtils.attachTo( obj.transform, null, true, true );
			// After detaching, the cinematic is parked at (1000, 1000, 1000).
			obj.transform.position = new Vector3( 1000, 1000, 1000 );
		}
	}
	
	public void loadNextLevel()
	{
		// Past the last build scene it goes to the menu, while loadPreviousLevel wraps from scene
		// 0 to the last scene.
		if ( Application.loadedLevel == Application.levelCount-1)
		{
			SceneManager.Instance.loadLevel( Scenes.m_iMenuIndex, true, 1, 1, true );
		}
		else
		{
			SceneManager.Instance.loadLevel( Application.loadedLevel+1, true, 1, 1, true );
		}
	}
		
	public void loadPreviousLevel()
	{
		if ( Application.loadedLevel == 0)
		{
			SceneManager.Instance.loadLevel( Application.levelCount-1, true, 1, 1, true );
		}
		else
		{
			SceneManager.Instance.loadLevel( Application.loadedLevel-1, true, 1, 1, true );
		}
	}
		
	override public void deactivate()
	{
		UnityUtils.makeVisible( m_oDirector, false );
		
		AudioManager.Instance.stopAllSounds();
		CinematicManager.Instance.stopCurrent();
		
		Player player = PlayerManager.Instance.m_aoPlayers[0];
		// Puts the first player's whole hierarchy back on the "player" layer.
		UnityUtils.setLayerAllHierarchy( player.gameObject, LayerMask.NameToLayer( "player" ) );
	
		m_oLevelCompletedAnimator.playAnim( "idleOff" );
		UnityUtils.makeVisible( m_oLevelCompletedAnimator.gameObject, false );
		
		UnityUtils.makeVisible( m_oButtonsDirector, false );		
		m_oLevelCompletedButtonsAnimator.playAnim( "idleOff" );
		UnityUtils.makeVisible( m_oLevelCompletedButtonsAnimator.gameObject, false );
	}
}	
