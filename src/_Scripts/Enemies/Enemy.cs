/*
 * Base enemy that sweeps its facing from side to side around a base direction, optionally moves
 * along a PathFollower, and owns a SightCone. Awake finds the path follower and cone in the
 * hierarchy; the manager then calls initialize, update each frame and render, while setAtTime
 * jumps the enemy to a given moment. The sweep angle is sin(time·watchSpeed)·watchAngle, negated
 * when m_bInvertedWatch is set, applied about world up.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {
	
	protected Vector3	direction		= new Vector3();
	public	  float		m_fWatchInitialTime = 0;
	
	public	  float		watchSpeed		= 1.0f;
	public	  float		watchAngle		= 20.0f;
	public	  float		m_fRadius		= 0.5f;
	
	protected float		m_fTimeWatching	= 0.0f;
	
	private	float		m_fWatchMultiplier	= 1.0f;
	

	protected PathFollower m_oPathFollower;
	private   SightCone    m_oCone;
	public	  bool		   m_bInvertedWatch	= false;
	
	/////////////////////////////////////////////////////////////////////////////
	
	
	public virtual SightCone getCone(){ return m_oCone; }
	
	protected void Awake()
	{		
		// The inversion flag is read only here, so changing it after Awake has no effect.
		m_fWatchMultiplier	= m_bInvertedWatch? -1.0f:1.0f;
		
		m_oPathFollower	= UnityUtils.getComponentInHierarchySmartly< PathFollower >(gameObject);
		m_oCone			= UnityUtils.getComponentInHierarchySmartly< SightCone >(gameObject);
		
		// A cone whose initialize fails is dropped, so getCone can return null and callers must
		// check it.
		if(m_oCone != null && !m_oCone.initialize())
			m_oCone	= null;
		
		direction		= transform.forward;
	}
	
	public virtual void initialize()
	{
		m_fTimeWatching = m_fWatchInitialTime;
	}
	
	public virtual void setAtTime( float _fTime )
	{
		if(m_oPathFollower != null)
		{
			m_oPathFollower.updatePathPositionInTime( _fTime );
		}
		else
		{
			// Static enemies restore the sweep from time, offset by the same initial time that
			// initialize uses.
			setWatchAt( _fTime + m_fWatchInitialTime );
		}
	}

	public float getWatchPercentage()	//Devuelve un valor [0,1] que representa la fase en el ciclo de vigilancia actual
	{
		// Phase within one sweep period: e.g. watchSpeed 1 after 3π seconds gives 3π mod 2π = π,
		// so 0.5.
		float fWatch= (m_fTimeWatching * watchSpeed) % UnityUtils.PI2;
		return fWatch / UnityUtils.PI2;
	}
	
	public void setWatchPercentage( float _fPercentage )
	{
		// Inverse of getWatchPercentage: 0.5 with watchSpeed 2 gives π/2 seconds, then the enemy
		// is re-aimed.
		float fWatchPercentage= _fPercentage * UnityUtils.PI2;
		m_fTimeWatching = fWatchPercentage / watchSpeed;
		
		setWatchAt( m_fTimeWatching );
	}

	private void setWatchAt( float _fTime )
	{
		m_fTimeWatching = _fTime;
		
		float fAngle	= Mathf.Sin(m_fTimeWatching * watchSpeed) * watchAngle * m_fWatchMultiplier;
		Vector3 newDir	= Quaternion.AngleAxis(fAngle, Vector3.up) * direction;
		
		transform.LookAt( transform.position + newDir, Vector3.up );
	}
	
	protected void updateWatch( float deltaTime )
	{
		if(m_oPathFollower != null)
		{
			// Moving enemies sweep around their current travel direction; static ones keep the
			// forward captured in Awake.
			direction = m_oPathFollower.getWaypointDirection();
		}
		
		m_fTimeWatching	+= deltaTime;
		
		float fAngle	= Mathf.Sin(m_fTimeWatching * watchSpeed) * watchAngle * m_fWatchMultiplier;
		Vector3 newDir	= Quaternion.AngleAxis(fAngle, Vector3.up) * direction;
		
		transform.LookAt( transform.position + newDir, Vector3.up );
	}
	
	public virtual void update()
	{
		float fDeltaTime = Time.deltaTime;
		if(m_oPathFollower != null)
		{
			// With a path, the follower's return value replaces frame time, and the sweep advances
			// only when it is positive.
			fDeltaTime  = m_oPathFollower.update();
		}
		if( fDeltaTime > 0 )
		{
			updateWatch( fDeltaTime );
		}
	}
	
	public virtual void render()
	{
		if(m_oCone != null)
		{
			m_oCone.update();
			m_oCone.render();
		}
	}
}
