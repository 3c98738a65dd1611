using UnityEngine;


public class PlayerManager
{
	///////////////////////////////////////////////////////////////////////
	//API are public var's so you can give a script reference to them without needing to do getters
	
	//Public variables are the ones you want to be public, internal ones change the behaviour Internally
	[HideInInspector] 	public Player[]	m_aoPlayers;

    //Private

    private Quaternion m_vBackward;

	///////////////////////////////////////////////////////////////////////
	//INTERNAL
	/////////////////////////////////////////////////////////////////////// 

    private static PlayerManager instance = null;
    /// <summary>
    /// Created on first access; initialize must run before start, update or playAnimation read
    /// m_aoPlayers.
    /// </summary>
    public static PlayerManager Instance
    {
        get
        {
            if( instance == null ) {
                instance = new PlayerManager();
            }
            return instance;
        }
    }
    private PlayerManager( ){ } //make it singleton
    
	void Awake ()
	{
        m_vBackward = Quaternion.LookRotation( Vector3.back );
	}

    public void setPlayersAt( Transform _oTransform, bool _bAdaptColor = true )
    {
        //Find the scene collider below and put the player there...
        Vector3 vPosition;

        // Casts straight down up to 3 units against scene collision layers; with no hit, nothing
        // is moved or recolored.
        if( sPhysics.verticalLinecast( _oTransform.position, 3.0f, LayerManager.sceneCollisions ) ) {
            vPosition = sPhysics.getLinecastPoint();
            Collider oCollider = sPhysics.getLinecastCollider();

            // The color goes to index 0, so at least one player entry must exist when the collider
            // carries a ColoredObject.
            ColoredObject oColoredObject = UnityUtils.getComponentInHierarchySmartly<ColoredObject>( oCollider.gameObject );
            if( oColoredObject!=null) {
                m_aoPlayers[ 0 ].setColor( oColoredObject.m_iColor );
            }
        } else {
            DebugUtils.logError( "This position doesnt have a scene collider below to put the players on");
            return;
        }

        Vector3 vDirection = _oTransform.right;

        int iPlayerCount = m_aoPlayers.Length;
		// Only a single player is placed; any other count leaves positions unchanged, though
		// player 0 may already have taken the floor's color.
		switch( iPlayerCount ) {

            case 1:
    			m_aoPlayers[ 0 ].position = vPosition;
                UnityUtils.setDirection( m_aoPlayers[ 0 ].transform, vDirection );
                break;
        }
    }


	//-------------------------------------------------------
	// Public
	//-------------------------------------------------------
	public void initialize()
	{
		//Set players references with the number theyre added to heirarchy
		GameObject[] aoPlayers = GameObject.FindGameObjectsWithTag("player");
		// Order follows FindGameObjectsWithTag, and a tagged object without a Player leaves a null
		// entry.
		m_aoPlayers = new Player[aoPlayers.Length];
		for(int i = 0;i < aoPlayers.Length;i++)
		{
			m_aoPlayers[i] = aoPlayers[i].GetComponent<Player>();
		}

		//Data Checks
		if( (m_aoPlayers.Length == 0) ) {
			DebugUtils.logError( "No players in the level!" );
		}
	}

	public void start()
	{
		for(int i = 0;i < m_aoPlayers.Length;i++)
		{
			m_aoPlayers[i].startLevel();
		}
	}
	
	public void update()
	{
		for( int i=0; i<m_aoPlayers.Length; i++ ) {
			m_aoPlayers[i].update();
		}
	}
    
    public void playAnimation( ePlayerAnimations _iAnim )
    {
		for( int i=0; i<m_aoPlayers.Length; i++ ) {
            m_aoPlayers[i].playAnim( _iAnim );
        }
    }
}
