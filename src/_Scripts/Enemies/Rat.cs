/*
 * Enemy that switches between a small mouse form and a larger rat form, each with its own
 * renderer, Animator, sight cone, touch radius, sweep and path speeds. m_bMutated names the form
 * being moved to or held, while m_bChangedShape tracks which form's aspect and properties are
 * applied; changeAspectAndProperties copies the matching set into the shared Enemy fields and the
 * PathFollower. mutate starts a timed transition (ToRat or ToMouse) that spawns particles once,
 * swaps the shape at m_fChangeMeshTime and settles into the steady state at m_fAnimationTime,
 * while mutateRollback switches instantly. getCone hands out the cone of the shape on show, and
 * for path-following rats in rat form setAtTime restores a saved path fraction instead of using
 * time.
 */
using UnityEngine;

public class Rat : Enemy {
	
	public	  bool		m_bMutated			= false;
	private	  bool		m_bChangedShape		= false;
	
	private	  eRatState	m_iState			= eRatState.Mouse;
	public	  float		m_fMouseRadius		= 0.25f;
	public	  float		m_fRatRadius		= 0.5f;
	public	  float		m_fWatchSpeedMouse	= 4.0f;
	public	  float		m_fWatchAngleMouse	= 20.0f;
	public	  float		m_fWatchSpeedRat	= 4.0f;
	public	  float		m_fWatchAngleRat	= 20.0f;
	
	private	  float		m_fTimer			= 0.0f;
	public	  float		m_fAnimationTime	= 0.77f;
	public	  float		m_fChangeMeshTime	= 0.4f;
	public	  float		m_fSpeedMouse		= 8.0f;
	public	  float		m_fSpeedRat			= 2.0f;
	public	  float		m_fTurnSpeedMouse	= 5.0f;
	public	  float		m_fTurnSpeedRat		= 5.0f;
	
	public	  float		m_fParticlesTime	= 0.5f;
	
	public	  Animator	m_oMouseAnimator	= null;
	public	  Animator	m_oRatAnimator		= null;
	
	public	  GameObject m_oMouseRenderer	= null;
	public	  GameObject m_oRatRenderer		= null;
	
	public	  SightCone m_oMouseCone		= null;
	public	  SightCone m_oRatCone			= null;

	public	  float		m_fLastRatPercentage = 0.0f;

	public	  GameObject m_oParticles		= null;
	private	  bool		 m_bParticlesSpawned= false;
	
	/////////////////////////////////////////////////////////////////////////////

	void Awake()
	{
		m_oPathFollower		= GetComponent<PathFollower>();		// No hierarchy, not rats with hierarchy
		
		GameObject obj	= UnityUtils.getImmediateChild(gameObject, "sightCone");
		
		// Cones come from inspector fields rather than a hierarchy search; one that fails to
		// initialize is cleared, so getCone can return null.
		if(m_oMouseCone != null && !m_oMouseCone.initialize())
			m_oMouseCone	= null;
		
		if(m_oRatCone != null && !m_oRatCone.initialize())
			m_oRatCone	= null;
		
		direction		= transform.forward;

		// Shows the form set in the inspector and applies its speeds, sweep and radius.
		changeAspectAndProperties();
		
		// Both animators start at state 1; mutate, the transitions and setAtTime set the other
		// values.
		m_oMouseAnimator.SetInteger("state", 1);
		m_oRatAnimator.SetInteger("state", 1);

		saveRatPercentage();
	}
	
	private void changeAspectAndProperties()
	{
		if(m_bMutated)
		{
			UnityUtils.makeVisible( m_oMouseRenderer, false );
			UnityUtils.makeVisible( m_oRatRenderer, true );
			
			if(m_oPathFollower)
			{
				m_oPathFollower.speed		 = m_fSpeedRat;
				m_oPathFollower.turnSpeed	 = m_fTurnSpeedRat;
			}
			else
			{
				// Static rats keep their sweep: the phase is wrapped into one period using the
				// current watchSpeed and re-aimed before the new speed below is assigned; e.g.
				// watchSpeed 4 after 2 s gives 8 rad mod 2π ≈ 1.72 rad, or about 0.43 s.
				float fWatchPercentage	= getWatchPercentage();
				setWatchPercentage( fWatchPercentage );
			}
			
			watchSpeed		 = m_fWatchSpeedRat;
			watchAngle		 = m_fWatchAngleRat;
			m_fRadius		 = m_fRatRadius;
		}
		else
		{
			UnityUtils.makeVisible( m_oMouseRenderer, true );
			UnityUtils.makeVisible( m_oRatRenderer, false );
			
			if(m_oPathFollower)
			{
				m_oPathFollower.speed		 = m_fSpeedMouse;
				m_oPathFollower.turnSpeed	 = m_fTurnSpeedMouse;
			}
			else
			{
				float fWatchPercentage	= getWatchPercentage();
				setWatchPercentage( fWatchPercentage );
			}
			
			watchSpeed		 = m_fWatchSpeedMouse;
			watchAngle		 = m_fWatchAngleMouse;
			m_fRadius		 = m_fMouseRadius;
		}	
		
		// Records that the applied shape now matches the target form.
		m_bChangedShape		= m_bMutated;
	}
	
	public void mutate()
	{
		// Restarting the timer and the particle flag lets a new transition replay both.
		m_fTimer			= 0.0f;
		m_bParticlesSpawned	= false;
		
		// The flag still names the current target: a mutated rat heads back to mouse, otherwise to
		// rat; it is flipped at the end.
		if(m_bMutated)
		{
			m_iState			= eRatState.ToMouse;
			m_oMouseAnimator.SetInteger("state", 3);
			m_oRatAnimator.SetInteger("state", 3);
		}
		else
		{
			m_iState			= eRatState.ToRat;
			m_oMouseAnimator.SetInteger("state", 2);
			m_oRatAnimator.SetInteger("state", 2);
		}
		
		m_bMutated			= !m_bMutated;
	}
	
	public void mutateRollback()
	{
		//	Le paso al estado opuesto
		if(m_bMutated)
		{
			// Skips the animation: state, flag and aspect change at once, e.g. a mutated rat
			// becomes a mouse immediately.
			m_iState			= eRatState.Mouse;
		}
		else
		{
			m_iState			= eRatState.Rat;
		}
		
		//	Inverto el flag (hasMutated)
		m_bMutated			= !m_bMutated;
		changeAspectAndProperties();
	}


	private void updateParticles()
	{
		// Spawns the particle prefab once per transition, on the first frame the timer reaches
		// m_fParticlesTime.
		if( m_fTimer >= m_fParticlesTime && !m_bParticlesSpawned )
		{
			m_bParticlesSpawned = true;
			Instantiate( m_oParticles, transform.position, Quaternion.identity );
		}
	}
	public override void update()
	{
		switch(m_iState)
		{
		case eRatState.Mouse:
			base.update();
			// The Speed parameter gets the form's configured speed each frame, not the measured
			// movement.
			m_oMouseAnimator.SetFloat("Speed", m_fSpeedMouse );
			break;
			
		case eRatState.ToRat:
			
			m_fTimer+=Time.deltaTime;
			updateParticles();
			
			// Example with the defaults: the shape swaps on the first frame past 0.4 s and the rat
			// state starts at 0.77 s.
			if(m_fTimer >= m_fAnimationTime)
			{
				m_iState = eRatState.Rat;
				m_oMouseAnimator.SetInteger("state", 0);
				m_oRatAnimator.SetInteger("state", 1);
			}else
				
			if(!m_bChangedShape && m_fTimer > m_fChangeMeshTime)
			{
				// changeAspectAndProperties applies the rat set because m_bMutated is already true
				// and leaves m_bChangedShape equal to it, so the swap happens once.
				m_bChangedShape = !m_bChangedShape;
				changeAspectAndProperties();
			}
			break;
			
		case eRatState.Rat:
			
			base.update();
			m_oRatAnimator.SetFloat("Speed", m_fSpeedRat );
			break;
			
		case eRatState.ToMouse:
			
			m_fTimer+=Time.deltaTime;
			updateParticles();
			
			if(m_fTimer >= m_fAnimationTime)
			{
				m_iState = eRatState.Mouse;
				m_oMouseAnimator.SetInteger("state", 1);
				m_oRatAnimator.SetInteger("state", 0);
			}else
				
			if(m_bChangedShape && m_fTimer > m_fChangeMeshTime)
			{
				m_bChangedShape = !m_bChangedShape;
				changeAspectAndProperties();
			}
			break;
		}
	}
	
	public override void render()
	{
		SightCone cone	= getCone();
		if(cone)
		{
			cone.update();
			cone.render();
		}
		
	}
	
	public override SightCone getCone()
	{
		switch(m_iState)
		{
		case eRatState.Mouse:  
			return m_oMouseCone;
			
		case eRatState.ToRat:  
			// The cone switches at m_fChangeMeshTime, when the mesh swaps, so sighting uses the
			// shape that is shown.
			return m_fTimer < m_fChangeMeshTime? m_oMouseCone : m_oRatCone;
			
		case eRatState.Rat:    
			return m_oRatCone;
			
		case eRatState.ToMouse:
			return m_fTimer < m_fChangeMeshTime? m_oRatCone : m_oMouseCone;
		}
		
		return null;
	}

	public void saveRatPercentage()
	{
		// Reads the path fraction with the mouse speed and turn speed in place, then restores the
		// rat values; only path-following rats in rat form do anything.
		if(m_bMutated && m_oPathFollower)
		{
			m_oPathFollower.speed		 = m_fSpeedMouse;
			m_oPathFollower.turnSpeed	 = m_fTurnSpeedMouse;
			
			m_fLastRatPercentage		 = m_oPathFollower.getPercentage();

			m_oPathFollower.speed		 = m_fSpeedRat;
			m_oPathFollower.turnSpeed	 = m_fTurnSpeedRat;
		}
	}

	private void loadRatPercentage()
	{
		if(m_bMutated && m_oPathFollower)
		{
			m_oPathFollower.speed		 = m_fSpeedMouse;
			m_oPathFollower.turnSpeed	 = m_fTurnSpeedMouse;

			// Mirrors saveRatPercentage: the saved fraction is applied under mouse speeds, then
			// the rat speeds are restored.
			m_oPathFollower.updatePathPosition( m_fLastRatPercentage );

			m_oPathFollower.speed		 = m_fSpeedRat;
			m_oPathFollower.turnSpeed	 = m_fTurnSpeedRat;
		}
	}
	
	public override void setAtTime( float _fTime )
	{
		// A rat in rat form returns to the path fraction last saved by saveRatPercentage; the
		// mouse form uses the time-based base behaviour. Either way any transition is dropped and
		// the animators are set straight to the steady form.
		if(m_bMutated)
		{
			m_iState	= eRatState.Rat;
			
			loadRatPercentage();
		}
		else
		{
			m_iState	= eRatState.Mouse;
			
			base.setAtTime( _fTime );
		}
		m_oMouseAnimator.SetInteger("state", m_bMutated? 0 : 1);
		m_oRatAnimator.SetInteger("state", m_bMutated? 1 : 0);
	}
	
	public override void initialize()
	{
		// Resets the sweep time, then reapplies the current form's aspect and properties.
		base.initialize();
		
		changeAspectAndProperties();
	}
}
