/*
 * Singleton that drives the scene's Enemy objects and decides when a player is caught. initialize
 * gathers the enemies and, when an object named mutationSwitch exists, a mutation sound; start
 * resets them, and each update steps all enemies before testing every player against their sight
 * cones and touch radii. A sighting or touch pushes StateSpotted onto the StateManager, while
 * touching a fly counts it as eaten instead. mutate and mutateRollback act only on Rat enemies.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyManager : MonoBehaviour {
	
	private List< Enemy >		m_aoEnemies = new List< Enemy >();
	
	private	ComplexSound		m_oMutationSound = null;

	public float				m_fNeededSpottedTime = 0.1f;
	private float				m_fSpottedTimer		 = 0.0f;
	
	/////////////////////////////////////////////////////////////////////////////////////
	

	private static EnemyManager instance = null;
	public static EnemyManager Instance
	{
		get
		{
			if(instance == null)
			{
				// Resolved lazily by looking up the GameObject named EnemyManager, so that object
				// must exist and carry this component.
				instance = GameObject.Find( "EnemyManager" ).GetComponent<EnemyManager>();
			}
			
			return instance;
		}
	}
	
	private EnemyManager(){}
	
	/////////////////////////////////////////////////////////////////////////////////////
	
	public void initialize()
	{		
		// The list is rebuilt from a scene search on each call, so enemies created afterwards are
		// not driven until the next initialize.
		Object[] aoObjects = Object.FindObjectsOfType( typeof(Enemy) );
		m_aoEnemies.Clear();
		
		for(int i = 0; i < aoObjects.Length; ++i)
		{
			m_aoEnemies.Add( (Enemy)aoObjects[i] );
		}

		GameObject pObj	= GameObject.Find("mutationSwitch");
		if(pObj != null)
		{
			m_oMutationSound = new ComplexSound();
			m_oMutationSound.initialize( "SoundRats_AnnoyingSound", 1 );
		}
	}

	public void setAtTime( float _fTime )
	{
		for(int i = 0; i < m_aoEnemies.Count; ++i)
		{
			m_aoEnemies[i].setAtTime( _fTime );
		}
	}

	public void afterCheckpoint()
	{

	}
	
	public void mutate()
	{
		for(int i = 0; i < m_aoEnemies.Count; ++i)
		{
			if(m_aoEnemies[i] is Rat)
				((Rat)m_aoEnemies[i]).mutate();
		}
		// The sound exists only when mutationSwitch was found during initialize.
		if(m_oMutationSound != null)
			m_oMutationSound.change();
		
		
		AudioManager.play("pulse",1f,false,"sound",false);
	}
	
	public void mutateRollback()
	{
		for(int i = 0; i < m_aoEnemies.Count; ++i)
		{
			if(m_aoEnemies[i] is Rat)
				((Rat)m_aoEnemies[i]).mutateRollback();
		}
		if(m_oMutationSound != null)
			m_oMutationSound.change();
	}
	
	public void start()
	{		
		for(int i = 0; i < m_aoEnemies.Count; ++i)
		{
			m_aoEnemies[i].initialize();
		}		
	}
	
	public void update()
	{
		for(int i = 0; i < m_aoEnemies.Count; ++i)
		{
			m_aoEnemies[i].update();
		}
		
		// One flag for the whole frame, so the spotted timer advances at most once per frame
		// however many enemies or players are involved.
		bool bSpotted	= false;
		
		Player[] aoPlayers= PlayerManager.Instance.m_aoPlayers;
		
		for(int j = 0; j < aoPlayers.Length; ++j)
		{
			Vector3 vPlayerPos	= aoPlayers[j].position;
			
			if( aoPlayers[j].isPlayerVisible() )
			{
				for(int i = 0; i < m_aoEnemies.Count; ++i)
				{
					if(!m_aoEnemies[i].gameObject.activeSelf) {continue;}
					
					// A player counts as seen only inside the cone's flat wedge and with an
					// unblocked line to a point one unit above the player; getCone may return
					// null, which Unity's object truth test catches.
					if(m_aoEnemies[i].getCone()
						&& m_aoEnemies[i].getCone().isPointInside( vPlayerPos ) 
						&& m_aoEnemies[i].getCone().isPointInSight( vPlayerPos + Vector3.up )
					)
					{
						float fPlayerDist		= (vPlayerPos - m_aoEnemies[i].transform.position).magnitude;
						float fConeAngle		= m_aoEnemies[i].getCone().sightAngle * 0.5f;
						// Width of the cone at the player's distance: in a 90° cone sin 45° ≈
						// 0.707, so 1 unit away gives about 1.41 (spotted at once, below 1.5)
						// while 3 units gives about 4.24 (spotted only after the timer passes
						// m_fNeededSpottedTime).
						float fPlayerNearness	= 2.0f * (Mathf.Sin( fConeAngle * Mathf.Deg2Rad) * fPlayerDist );
						
						if(!bSpotted)	// once a frame, however many enemies see the player
							m_fSpottedTimer+=Time.deltaTime;
						
						bSpotted =true;
						
						// Free state when player is near enough, or when enough time has passed. fPlayerNearness aproaches 0 when the camera points to the target
						if(m_fSpottedTimer > m_fNeededSpottedTime || fPlayerNearness < 1.5f )
						{
							StateSpotted.Instance.setSpotted( aoPlayers[j], m_aoEnemies[i].transform.root.gameObject );
							
							StateManager.Instance.addState( StateSpotted.Instance );
							
							// Leaves only the enemy loop; the touch test below still runs for this
							// player.
							break;
						}
					}
				}
			}
			
			// Checked after each player; while nothing has been seen this frame the timer is
			// cleared, so sightings must be continuous to build up time.
			if(!bSpotted)
			{
				m_fSpottedTimer	= 0.0f;
			}
		
			for(int i = 0; i < m_aoEnemies.Count; ++i)
			{
				if(!m_aoEnemies[i].gameObject.activeSelf) {continue;}
				
				// Touch test: centres closer than the sum of both radii, run even when the player
				// is not visible.
				if(Vector3.Distance(vPlayerPos, m_aoEnemies[i].transform.position )< m_aoEnemies[i].m_fRadius + aoPlayers[j].m_fRadius )
				{
					// Flies are recognised by object name rather than by type; touching one is
					// counted and eaten instead of catching the player.
					bool bFly = (m_aoEnemies[i].name == "flyStatic") || (m_aoEnemies[i].name == "fly");
					if(bFly)
					{
						DataManager.Instance.savedData.m_iFliesEaten ++;
						StatePlay.Instance.m_iFliesEaten ++;
						aoPlayers[j].eatFly();
						
						break;
					}
					
					//Restart Logic
					StateSpotted.Instance.setSpotted( aoPlayers[j], m_aoEnemies[i].transform.root.gameObject );
					
					StateManager.Instance.addState( StateSpotted.Instance );
					
					break;
				}
			}
		}
	}
	
	public void levelCompleted()
	{
		if(m_oMutationSound != null)
			m_oMutationSound.stop();
	}
	
	public void render()
	{
		for(int i = 0; i < m_aoEnemies.Count; ++i)
		{
			m_aoEnemies[i].render();
		}
	}
}
