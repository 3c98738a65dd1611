/*
 * Enemy that sweeps like its base while undisturbed, turns toward a player who enters its trigger,
 * then turns back. A three-state machine (Normal, Disturbed, ToNormal) drives this: each turn
 * lasts m_fTimeToTurn seconds, eased through m_oOrientationCurve and interpolated with Slerp. A
 * touch also plays a push animation on the aquarium chosen from the direction away from the
 * player, plays a sound, and updates the disturbance counters and an achievement.
 */
using UnityEngine;

public class Fish : Enemy {
	
	public	  AnimationCurve	m_oOrientationCurve;
	private	  Quaternion		m_vInitialOrientation	= Quaternion.identity;
	private	  Quaternion		m_vInitialDisturbOrientation= Quaternion.identity;
	private	  Quaternion		m_vDisturbOrientation	= Quaternion.identity;

	private eFishState			m_iState				= eFishState.Normal;
	public	  float				m_fTimeToTurn			= 0.0f;
	private	  float				m_fTimer				= 0.0f;
	
	public	  Transform			m_oAquarium				= null;
	
	public	  Animation			m_oAquariumAnimation		= null;

	public int m_iDisturbedTimes = 0;
	/////////////////////////////////////////////////////////////////////////////

	void Awake()
	{		
		// Enemy.Awake is not virtual, so this method calls it to get the path follower, cone and
		// base direction before recording the rest orientation.
		base.Awake();

		m_vInitialOrientation	= transform.rotation;
	}
	
	public override void update()
	{
		switch(m_iState)
		{
		case eFishState.Normal:
			updateWatch( Time.deltaTime );
			break;

		case eFishState.Disturbed:

			m_fTimer+= Time.deltaTime;
			// Fraction of the turn done; e.g. 0.3 s into a 0.6 s turn gives 0.5, which the curve
			// then reshapes.
			float fPercentage = m_fTimer/m_fTimeToTurn;
			
			if(fPercentage >= 1.0f)
			{
				m_iState  = eFishState.ToNormal;
				m_fTimer  = 0.0f;

				// The return turn starts from wherever the fish ended up facing.
				m_vInitialDisturbOrientation = transform.rotation;
			}
			else
			{
				fPercentage = m_oOrientationCurve.Evaluate( fPercentage );
				transform.rotation = Quaternion.Slerp( m_vInitialDisturbOrientation, m_vDisturbOrientation, fPercentage );
			}
			break;

		case eFishState.ToNormal:

			m_fTimer+= Time.deltaTime;
			fPercentage = m_fTimer/m_fTimeToTurn;
			
			if(fPercentage >= 1.0f)
			{
				m_iState  = eFishState.Normal;
				// The sweep restarts at phase zero, where the sine offset is zero, so the fish
				// faces its base direction.
				m_fTimeWatching = 0;
			}
			else
			{
				fPercentage = m_oOrientationCurve.Evaluate( fPercentage );
				transform.rotation = Quaternion.Slerp( m_vInitialDisturbOrientation, m_vInitialOrientation, fPercentage );
			}
			break;
		}
	}

	public override void setAtTime( float _fTime )
	{
		base.setAtTime( _fTime );
		// Jumping in time cancels any turn and resets the disturbance count.
		m_iState			= eFishState.Normal;
		m_iDisturbedTimes	= 0;
	}

	public override void initialize()
	{
		base.initialize();
		
		m_iState	= eFishState.Normal;
	}
	
	void OnTriggerEnter( Collider _oCollider )
	{
		bool bPlayer	= _oCollider.tag == "player";
		
		if(!bPlayer)
			return;
		//Logic for disturbing fish
		m_iDisturbedTimes++;
		
		// The achievement call repeats on every touch from the 25th onwards.
		if(m_iDisturbedTimes >= 25)
		{
			AchievementManager.Instance.achieve( eAchievement.FishDisturber );
		}
		
		Player player	= UnityUtils.getComponentInHierarchySmartly<Player>( _oCollider.gameObject );
		
		if( player != null )
		{
			player.playTouchAnim( transform.position, true );
		}
		DataManager.Instance.savedData.m_iFishesDisturbed ++;
		m_iState		= eFishState.Disturbed;
		m_fTimer		= 0.0f;
		
		m_vInitialDisturbOrientation	= transform.rotation;
		
		Vector3 fishToPlayer			= _oCollider.transform.position - transform.position;
		fishToPlayer.y					= 0;	// So we don't get a twisted dir
		m_vDisturbOrientation			= Quaternion.LookRotation( fishToPlayer, Vector3.up );
		
		Vector3 reboundDirection		= -fishToPlayer;
		// Clockwise angle on the XZ plane from the aquarium's forward to the direction away from
		// the player.
		float	rotationDegrees			= UnityUtils.angleFrom0to360Clockwise( m_oAquarium.forward.toVector2xz(), reboundDirection.toVector2xz() );
		
		int		pushIndex				= -1;
		
		// Buckets the angle into eight 45° sectors centred on 0°, 45°, 90° and so on; e.g. 90°
		// gives (90 + 22.5) / 45 = 2.5, truncated to 2, so clip Push02 plays, while 10° or 350°
		// give Push00.
		if( rotationDegrees < 22.5f || rotationDegrees > 337.5f)
		{
			pushIndex = 0;
		}
		else
		{
			pushIndex = ((int)((rotationDegrees + 22.5f) / 45.0f));
		}
		
		m_oAquariumAnimation.CrossFade("Push0"+pushIndex, 0.3f);
		
		AudioManager.play( "Fish_Hit", 1.0f, false, "sound", false );
	}
}
