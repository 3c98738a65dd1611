/*
 * Drives one player character from stick or mouse input. PlayerManager.update calls update() once
 * per player, and it dispatches on m_iState. Walking and moving inside a box go through
 * calculateMove, which sphere-casts and slides along walls, then snap the character to the ground
 * and sample the surface below for camouflage. Pushing drags an object along a zone. Box entry and
 * exit are timed jumps along a curve. Trigger callbacks switch states. Awake must run before
 * startLevel, which sets the camouflage step, and checkpoint save/load records whether the player
 * sits in a box.
 */
#define DEBUG

using System;
using UnityEngine;





public class Player : MonoBehaviour
{
	//////////////////////////////////////////////////////////////////////////
	//Public Variables
	public float moveSpeed = 1.0f;
	/// <summary>
	/// Replaces moveSpeed as the speed scale while moving inside a box.
	/// </summary>
	public float moveSpeedInBox = 0.5f;
	/// <summary>
	/// Scales moveSpeed for the pushed object's step, so with the defaults the object moves 1.0*0.3
	/// = 0.3 units per second.
	/// </summary>
	public float pushSpeedMultiplier = 0.3f;
	public float gravity = -9.8f;
    public float pickItemsDistance = 0.5f;
    /// <summary>
    /// These three arrays are indexed by the same (int)color value, but setColor only range-checks
    /// this one, so the jersey and gloves arrays need at least as many entries.
    /// </summary>
    public Material[] m_aoMaterials;
    public Material[] m_aoJerseyMaterials;
    public Material[] m_aoGlovesMaterials;
    /// <summary>
    /// startLevel turns this into a per-hit increment of 1/rays; with zero rays the float division
    /// yields infinity.
    /// </summary>
    public int m_iCamouflageTestRays = 1;
    /// <summary>
    /// isPlayerVisible is true while the camouflage percentage is strictly below this threshold.
    /// </summary>
    public float camouflageValue = 0.5f;
    public Animator m_oAnimator;

	//Private/Hide Variables
	[HideInInspector] public int m_iIndex = 1;
	bool m_bIsGrounded = true;
    /// <summary>
    /// Sphere-cast radius. Casts start radius+0.2 above the feet, so the sphere's bottom clears the
    /// ground by 0.2.
    /// </summary>
    public float m_fRadius = 0.5f;
    
    /// <summary>
    /// Starts at 1, so the player counts as hidden until the first sample. updateCamouflage resets
    /// it to 0 and adds the increment on a matching surface.
    /// </summary>
    private float m_fCamouflagePercentage = 1;
    private float m_fCamouflageRayIncrement = 1;
    /// <summary>
    /// Unit vector from the camera toward the player, refreshed by updateOrientationToCamera.
    /// </summary>
    private Vector3 m_vCameraToCharacterDirection = Vector3.zero;
    
	//Color
	private eColor m_iColor = eColor.None;

    //Animator
	private Transform m_oTongue;

    /// <summary>
    /// Found by the child name in Awake; setColor swaps its first three material slots.
    /// </summary>
    private SkinnedMeshRenderer m_oMeshRenderer;

    //Item Picker
    private ItemPicker m_oItemPicker;
    /// <summary>
    /// Handed to the ItemPicker in Awake as its attach point.
    /// </summary>
    public Transform m_oHandTransform;

	//Moving Variables
	[HideInInspector] public GameObject m_oMovedObject; //Only used in moving state
	/// <summary>
	/// World point the player walks toward while pushing, taken from the push zone's first child.
	/// </summary>
	[HideInInspector] public Vector3 m_vMovedObjectAnchor;
	/// <summary>
	/// Forward axis of the push zone; both the player and the pushed object move along it.
	/// </summary>
	[HideInInspector] public Vector3 m_vPushDirection;

	//Footsteps
	private float m_fSpeedY;
	/// <summary>
	/// Flipped on every step sound.
	/// </summary>
	private bool m_bLeftStep = true;
	/// <summary>
	/// Accumulates stick magnitude times deltaTime, not plain seconds, so steps come faster at full
	/// tilt.
	/// </summary>
	private float m_fStepTimer = 0;
    /// <summary>
    /// At full stick and 60 fps each frame adds about 0.0167, so a step sounds roughly every 0.3 s;
    /// at half tilt, about every 0.6 s.
    /// </summary>
    public float timeBetweenSteps = 0.3f;
    public bool orientateToCamera = true;

    /// <summary>
    /// Reset to 0 before each calculateMove chain and incremented per call, capping the slide
    /// recursion.
    /// </summary>
    private int m_iFrameCalculations = 0;
    /// <summary>
    /// Layer of the collider found below the player, or -1 when the downward linecast finds
    /// nothing.
    /// </summary>
    public int m_iCurrentLayer = 0;

    //////////////////////////////////////////////////////////////////////////
	//State
	[HideInInspector] public ePlayerState m_iState = ePlayerState.Normal;
	/// <summary>
	/// Reset by changeState and advanced in update; it drives the box jumps and the push turn.
	/// </summary>
	[HideInInspector] public float m_fStateTimer = 0;

    //Box state
    [HideInInspector] public Transform m_oBoxToHide;
    [HideInInspector] public Animator m_oBoxAnimator;
    [HideInInspector] public Transform m_oBoxTongue;
    /// <summary>
    /// Shared curve for the jump into and the jump out of a box.
    /// </summary>
    public AnimationCurve m_oHideToBoxJumpCurve;
    public float m_fHideInBoxTime = 0.5f;
    public float m_fExitBoxTime = 0.5f;
    public float m_fExitBoxDistance = 1.0f;
    /// <summary>
    /// End and start points of the current box jump, interpolated by the state timer.
    /// </summary>
    private Vector3 m_vTargetHideBoxPosition;
    private Vector3 m_vInitialHideBoxPosition;
    public float m_fToIdleTime = 0.1f;
    /// <summary>
    /// Set when an additive animation starts; FixedUpdate then zeroes stateAdditive, so additive
    /// clips act as one-shot triggers.
    /// </summary>
    private bool m_bAdditiveAnimation;


	/// <summary>
	/// Collider hit by the last successful camouflage linecast. isAtStart and isAtEnd read its tag,
	/// so they need one hit to have happened first.
	/// </summary>
	[HideInInspector] public Collider m_oCurrentCollider;
	/// <summary>
	/// Cleared at the top of update and set again only by the moving routines.
	/// </summary>
	public bool m_bIsMoving;
	/// <summary>
	/// Previous frame's motion magnitude, used to detect the frame the box stops moving.
	/// </summary>
	private float m_fLastMotionMagnitude;
    /// <summary>
    /// Input on the XZ plane with length at most 1.
    /// </summary>
    private Vector3 m_vMotion;

    //Checkpoint
    private bool m_bCheckpointInBox; //Whether the player is a box or not in the last checkpoint
    /// <summary>
    /// Copied from m_oBoxToHide by saveCheckpointData and restored by loadCheckpointData.
    /// </summary>
    private Transform m_oCheckpointBox; //Last checkpoint box


    /// <summary>
    /// Shortcut to transform.position, used heavily by the movement code.
    /// </summary>
    public Vector3 position
	{
		get { return transform.position; }
		set { transform.position = value; }
	}

    void Awake()
    {
        // Takes the first Animator found on this object or its children.
        m_oAnimator = transform.GetComponentInChildren<Animator>();

        //Position reference
        m_oMeshRenderer = UnityUtils.getComponentInChildren<SkinnedMeshRenderer>( transform, "ChameleonMesh" );
        m_oTongue = UnityUtils.getComponentInChildren<Transform>( transform, "B_Tongue_AttachFly" );

        // Gives layer 1 full weight only when the controller has exactly two layers.
        if( m_oAnimator.layerCount==2 ) {
            m_oAnimator.SetLayerWeight( 1, 1 );
        }

        //Item picker
        m_oItemPicker = GetComponent<ItemPicker>();
        // Optional here, but update calls m_oItemPicker.update in the Normal, MovingObject and
        // HiddenInBox states without a check, so those states need the component.
        if( m_oItemPicker ) {
            m_oItemPicker.m_oAttach = m_oHandTransform;
        }
    }

	public void startLevel()
	{
		setColor( eColor.Green );
        // With 1 ray the increment is 1.0, so one matching hit yields full camouflage.
        m_fCamouflageRayIncrement = 1/(float)m_iCamouflageTestRays;
		m_fStepTimer = 0;

		// Faces the level start's forward before tilting toward the camera.
		transform.LookAt( transform.position + LevelManager.Instance.m_oStart.forward );
        updateOrientationToCamera();
        playAnim( ePlayerAnimations.Idle );
	}

	//Called at the start of a level AND at the beggining of a checkpoint
	public void startCheckpoint()
	{
        // Marks the player hidden again, because isPlayerVisible needs the value to be below
        // camouflageValue.
        m_fCamouflagePercentage = 1;

		playAnim( ePlayerAnimations.Idle );

        changeState( ePlayerState.Normal );
	}

    public void setColor( eColor iColor, bool _bPlayAnim = false )
    {
        // Reselecting the current color changes nothing: no counters, no sound and no animation.
        if( m_iColor==iColor ) {
            return;
        }

        // Rejects negative values and any index past the body material array.
        if( (int)iColor<0 || (int)iColor>m_aoMaterials.Length-1 ) {
            return;
        }

        if( Application.loadedLevel!=78 ) { //Level where you cant die
            // Each accepted change counts both in the persistent save data and in the current play
            // session.
            DataManager.Instance.savedData.m_iColorChanges++;
            StatePlay.Instance.m_iColorChanges++;
        }
        
        m_iColor = iColor;
		if( _bPlayAnim ) {
            playAdditiveAnim( ePlayerAdditiveAnimations.ChangeColor);
            AudioManager.play( "ChangeColor", 1, false, "sound" );
        }

        // Unity's materials getter returns a new array, so the edited array must be assigned back
        // for the swap to show.
        Material[] aoMaterials = m_oMeshRenderer.materials;
        aoMaterials[ 0 ] = m_aoMaterials[ (int)m_iColor ];
        aoMaterials[ 1 ] = m_aoJerseyMaterials[ (int)m_iColor ];
        aoMaterials[ 2 ] = m_aoGlovesMaterials[ (int)m_iColor ];
        m_oMeshRenderer.materials = aoMaterials;
    }


	//-----------------------------------------------------------
	// Where does the player stand?
	//-----------------------------------------------------------
	public void updateGroundPosition()
	{
        Vector3 vPosition = transform.position;

        // Casts from 0.3 above the feet to 3 below. On a hit the player snaps onto the surface; on
        // a miss the position stays the same.
        if( sPhysics.linecast( vPosition+Vector3.up*0.3f, vPosition-Vector3.up*3.0f, LayerManager.sceneCollisions ) ) {
            Vector3 vLinecastPoint = sPhysics.getLinecastPoint();
            transform.position = vLinecastPoint;
            m_bIsGrounded = true;
        } else {
            m_bIsGrounded = false;
        }
	}

    //Raycast around to calculate the Camouflage Percentage
	private void updateCamouflage()
	{
        // Only one downward ray is cast, so the result is either 0 or one increment. With 2
        // configured rays it tops out at 0.5.
        m_fCamouflagePercentage = 0;

        if( sPhysics.linecast( position + new Vector3( 0, 0.3f, 0 ), position - new Vector3( 0, 1.0f, 0 ), LayerManager.sceneCollisions ) ) {
            Collider oCollider = sPhysics.getLinecastCollider();
            m_oCurrentCollider = oCollider;
            m_iCurrentLayer = oCollider.gameObject.layer;
            ColoredObject oColoredObject = UnityUtils.getComponentInHierarchySmartly<ColoredObject>( oCollider.gameObject );
            // With the defaults, a surface of the player's color gives 1 (hidden) and any other
            // surface gives 0 (visible).
            if( oColoredObject && oColoredObject.matchColor(m_iColor)) {
                m_fCamouflagePercentage += m_fCamouflageRayIncrement; 
            }
        } else {
            // m_oCurrentCollider keeps its old value here; only the layer marks the miss.
            m_iCurrentLayer = -1;
        }
    }

	public bool isAtStart()
	{
        return m_oCurrentCollider.tag=="startLevel";
	}

    public bool isAtEnd()
	{
        return m_oCurrentCollider.tag=="endLevel";
	}

	public bool isColor( eColor _iColor )
	{
        return m_iColor == _iColor;
	}

	public bool isPlayerVisible()
	{
        // The player also stays hidden while standing on surfaces tagged as level start or end,
        // whatever the camouflage.
        return m_fCamouflagePercentage<camouflageValue && !isAtStart() && !isAtEnd() ;
	}

    public void updateOrientationToCamera()
    {
        if( !orientateToCamera ) {
            return ;
        }

        Vector3 vCameraPosition = CameraManager.Instance.m_oCamera.transform.position;
        Vector3 vPlayerPosition = transform.position;
        Vector3 vToCamera = vCameraPosition-vPlayerPosition;
        vToCamera.Normalize();
        
        m_vCameraToCharacterDirection = -vToCamera;

        // vSidewards is perpendicular to the camera direction. LookRotation then makes the
        // player's up axis point at the camera while keeping its heading close to the old one.
        Vector3 vSidewards = Vector3.Cross( vToCamera, -transform.right );
        transform.rotation = Quaternion.LookRotation( vSidewards, vToCamera );
    }

    //Where can you really move
	void calculateMove( Vector3 _vMove )
	{
        m_iFrameCalculations++;

        // Counts 1 and 2 proceed and count 3 returns, so a chain is the original move plus one
        // slide attempt, and never more.
        if( m_iFrameCalculations>=3 ) {
            return;
        }
		// Lifts the cast so the sphere sits on the ground instead of starting inside it.
		Vector3 vOffsetToCenter = Vector3.up*(m_fRadius+0.2f);
		RaycastHit oRaycastHit;
        if( Physics.SphereCast( position + vOffsetToCenter, m_fRadius, _vMove.normalized, out oRaycastHit, _vMove.magnitude, LayerManager.sceneCollisions ) ) {
			//We hit a wall

 			//Reflect vector
 			Vector3 vCross = Vector3.Cross( _vMove.normalized, oRaycastHit.normal );
 			// vCrossNormal is the move projected into the wall plane. A head-on hit gives a zero
 			// cross product and so no slide.
 			Vector3 vCrossNormal = Vector3.Cross( vCross, -oRaycastHit.normal );

            //Angle
            float fAngle = Vector3.Angle( vCrossNormal, _vMove.normalized );

            //New Magnitude
            float fMagnitude = _vMove.magnitude * Mathf.Cos( fAngle * Mathf.Deg2Rad );

            //Try this new move recursively
            calculateMove(( vCrossNormal ).normalized * fMagnitude ); //Cross Normal is not using the Y

		} else {
			// Only an unobstructed step moves the player, and only that step adds to the saved
			// total distance.
			position = position + _vMove;
            DataManager.Instance.savedData.m_fTotalDistance += _vMove.magnitude;
		}
	}

	void changeState( ePlayerState _iState )
	{
		// Changes no animation; callers play whatever clip the new state needs.
		m_iState = _iState;
		m_fStateTimer = 0;
	}

	//--------------------------------------------------------------------------
	void updateMoveInBox( bool _bMovingObject = false )
	{
        float fMagnitude = m_vMotion.magnitude;

        //Sound
        if( fMagnitude==0 && m_fLastMotionMagnitude>0 ) {
            AudioManager.play( "Box_ToFloor", 1, false, "sound" );
        }

		// True when called from HiddenBoxAndMoving: color input, walking and steps are skipped,
		// but turning, ground snap and box sync still run.
		if( !_bMovingObject ) {

            bool bChangedColors = false;

            // All four buttons are checked in turn, so if several are pressed in one frame the
            // last accepted color wins. Inside the box no color animation plays.
            if (InControl.InputManager.ActiveDevice.Action1.WasPressed) {
				setColor( eColor.Green );
                bChangedColors = true;
			}
			
			if (InControl.InputManager.ActiveDevice.Action3.WasPressed) {
				setColor( eColor.Blue );
                bChangedColors = true;
			}
			
			if (InControl.InputManager.ActiveDevice.Action4.WasPressed) {
				setColor( eColor.Yellow );
                bChangedColors = true;
			}
			
			if (InControl.InputManager.ActiveDevice.Action2.WasPressed) {
				setColor( eColor.Red );
                bChangedColors = true;
			}

            //Jump outside the box?
            if( bChangedColors ) {
            
			    Vector3 vOffsetToCenter = Vector3.up*(m_fRadius+0.2f);
                // With the defaults the path ahead must be clear for 1.0+0.5+0.1 = 1.6 units, or
                // the player stays in the box with the new color.
                Vector3 vMove = transform.forward*(m_fExitBoxDistance+m_fRadius+0.1f);
		        RaycastHit oRaycastHit;
                if( !Physics.SphereCast( position + vOffsetToCenter, m_fRadius, vMove.normalized, out oRaycastHit, vMove.magnitude, LayerManager.sceneCollisions ) ) {
                    changeState( ePlayerState.ToNormal );
                    AudioManager.play( "Chameleon_JumpOutsideBox", 1, false, "sound" );
                    AudioManager.play( "Box_Open", 1, false, "sound" );
                    // Clearing the box reference stops the box from following the player during
                    // the exit jump.
                    m_oBoxToHide = null;
                    UnityUtils.makeVisible( gameObject, true );
                    m_vInitialHideBoxPosition = transform.position;
                    m_vTargetHideBoxPosition = transform.position + transform.forward*m_fExitBoxDistance;
                    // When a downward linecast of length 1 finds a surface, the landing point
                    // moves onto it.
                    if( sPhysics.verticalLinecast( m_vTargetHideBoxPosition, 1, LayerManager.sceneCollisions ) ) {
                        m_vTargetHideBoxPosition  = sPhysics.point;
                    }

                    playAnim( ePlayerAnimations.JumpOut );
                    playBoxAnim( eBoxAnimations.JumpOut );

                    //Importante
                    bChangedColors = false;
                }
            }


			if( fMagnitude > 0) {
                m_iFrameCalculations = 0;
				// Moving inside the box uses moveSpeedInBox in place of moveSpeed.
				calculateMove( m_vMotion*moveSpeedInBox*Time.deltaTime );
			}

			updateSteps( fMagnitude*Time.deltaTime );
		}

        float fSignedAngle = UnityUtils.signedAngle( transform.forward.toVector2xz(), m_vMotion.toVector2xz() );
        m_oBoxAnimator.SetFloat( "Speed", fMagnitude );

        if( m_vMotion.magnitude>0 ) {
            // Turns 30% of the remaining angle per frame. A target 90 degrees off turns 27 degrees
            // now, then 18.9 degrees, and so on.
            Quaternion vRotation = Quaternion.AngleAxis( fSignedAngle*0.3f, Vector3.up );
            transform.rotation = transform.rotation * vRotation;
        }

        



		//Temporary...
		if( _bMovingObject ) {
			// The lift is undone by updateGroundPosition when ground is found; without ground the
			// player stays 0.2 higher.
			position = position+Vector3.up*0.2f;
		}

		updateGroundPosition();
		updateCamouflage();
        // Overrides the surface result: a moving box counts as visible and a still box as hidden.
        // updateCamouflage still refreshes the collider and layer.
        m_fCamouflagePercentage = fMagnitude>0 ? 0:1;

        //Do this here so we later take it from here... If this is not done this way the boxes get recreated indefinitely and are messed up
        //Sync box - down here !! - except for Jump
        if( m_oBoxToHide) { //If jumping... this is not necesary
            // Runs after all movement this frame, so the box copies the final transform.
            UnityUtils.copyDataTo( transform, ref m_oBoxToHide, true, true, false );
        }

        m_fLastMotionMagnitude = fMagnitude;
	}

	void updateSteps( float fMoved )
	{
		//Footsteps
		m_fStepTimer += fMoved;
		// Subtracting, instead of zeroing, keeps the leftover so the step rhythm doesn't drift.
		if( m_fStepTimer > timeBetweenSteps ) {
			// The integer Range excludes its upper bound, picking 0 or 1, so one of two step
			// sounds plays.
			int iRandom = UnityEngine.Random.Range( 0, 2 );
			AudioManager.play( "Chameleon_Step0"+iRandom.ToString(), 1, false, "sound" );

			m_bLeftStep = !m_bLeftStep;
			m_fStepTimer -= timeBetweenSteps;
		}
	}

	void updateMove()
	{
        if( InControl.InputManager.ActiveDevice.Action1.WasPressed ) {
			// Outside the box a color change also plays the change animation and sound.
			setColor( eColor.Green, true );
        }

        if( InControl.InputManager.ActiveDevice.Action3.WasPressed ) {
            setColor( eColor.Blue,true );
        }

        if( InControl.InputManager.ActiveDevice.Action4.WasPressed ) {
            setColor( eColor.Yellow,true );
        }

        if( InControl.InputManager.ActiveDevice.Action2.WasPressed ) {
			setColor( eColor.Red, true );
        }

		float fMagnitude = m_vMotion.magnitude;
        
		if( fMagnitude > 0) {
            m_iFrameCalculations = 0;
			// The move length is stick magnitude * moveSpeed * deltaTime, e.g. 1*1*0.0167 at 60
			// fps.
			calculateMove( m_vMotion*moveSpeed*Time.deltaTime );
			m_bIsMoving = true;
		}
		updateSteps( fMagnitude*Time.deltaTime );

		float fSignedAngle = UnityUtils.signedAngle( transform.forward.toVector2xz(), m_vMotion.toVector2xz() );
		m_oAnimator.SetFloat( "Speed", fMagnitude );

        if( fMagnitude>0 ) {
            Quaternion vRotation = Quaternion.AngleAxis( fSignedAngle*0.3f, Vector3.up );
            transform.rotation = transform.rotation * vRotation;
        }

		// Example: a target 90 degrees to the side sends 0.25.
		m_oAnimator.SetFloat( "Direction", fSignedAngle/360 );
        // The camera tilt runs before the ground snap and the camouflage sample, so both use the
        // final position.
        updateOrientationToCamera();
		updateGroundPosition();
		updateCamouflage();

        m_fLastMotionMagnitude = fMagnitude;
    }

	void updateMovingObject()
	{
		//2. Move towards the anchor...
		if( m_vMotion.magnitude>0 ) {
			
			m_bIsMoving = true;
			
			Vector3 vVectorToAnchor = m_vMovedObjectAnchor - transform.position;
			// Walks toward the anchor until within 0.2 of it, then holds.
			if( vVectorToAnchor.magnitude>0.2f ) {
				transform.position = transform.position + vVectorToAnchor.normalized*moveSpeed*Time.deltaTime;
			}

			if( m_fStateTimer<0.3f ) {
				// The lerp parameter reaches 1 at 0.3 s, so the player faces the push direction by
				// the end of the turn.
				transform.rotation = Quaternion.Slerp( transform.rotation, Quaternion.LookRotation( m_vPushDirection ), m_fStateTimer/0.3f );
			}

			//3. Move the object while you stay there...
			Vector3 vMoveDirection = m_vPushDirection*moveSpeed*pushSpeedMultiplier*Time.deltaTime;
			Vector3 vMovedObjectPosition = m_oMovedObject.transform.position;
			// The object moves only while a vertical linecast at its next position hits the
			// moving-zone layer, so pushing stops at the zone's edge. The player moves by the same
			// step.
			if( sPhysics.verticalLinecast( vMovedObjectPosition+vMoveDirection, 0.5f, LayerManager.movingZone ) ) {
                m_oMovedObject.transform.position = m_oMovedObject.transform.position + vMoveDirection;
				transform.position = transform.position + vMoveDirection;
			}
		}
	}

    void updateHiddenBoxAndMoving()
    {
        // Pushing runs first; the box pass then turns the box, snaps it to the ground and makes it
        // follow the player.
        updateMovingObject();

        //This would ensure the object can be pulled -> Can be moved... but it can be abused!
        updateMoveInBox( true );
    }

    void FixedUpdate()
    {
        // Runs on the physics tick, so an additive parameter stays set until the next fixed step.
        if( m_bAdditiveAnimation ) {
            m_oAnimator.SetInteger( "stateAdditive", 0 );
            if( m_oBoxAnimator != null ) {
                m_oBoxAnimator.SetInteger( "stateAdditive", 0 );
            }
            m_bAdditiveAnimation = false;
        }
    }

	public void update()
	{
		m_bIsMoving = false;
		// Accumulated before the state switch, so the timed transitions see this frame's time.
		m_fStateTimer = m_fStateTimer + Time.deltaTime;

		//-------------------------------------------------------
		//STORE INPUT INFO
		Vector2 stickVector = InControl.InputManager.ActiveDevice.LeftStickVector; //Left stick

        // The mouse is a fallback used only when the stick is idle.
        if( stickVector.isZero() ) {
            if( Input.GetMouseButton( 0 ) ) {
                RaycastHit oRaycastHit;
                if( UnityUtils.raycastMousePosition( CameraManager.Instance.m_oCamera, out oRaycastHit,LayerManager.sceneCollisions ) ) {
                    Vector3 vPoint = oRaycastHit.point;
                    // Flattens the hit to the XZ plane. The vector's length is the distance, so a
                    // click 3 units ahead is cut to length 1, and one 0.5 ahead gives half speed.
                    vPoint.y = 0;
                    stickVector = (vPoint - transform.position).toVector2xz();
                }
            } else {
                stickVector = Vector2.zero;
            }
        }

        // Caps diagonal or mouse input at length 1 without raising smaller values.
        if( stickVector.sqrMagnitude > 1.0f ) {
            stickVector.Normalize();
        }

        m_vMotion = stickVector.toVector3xz();


        // Any state without a case here does nothing this frame.
        switch( m_iState ) {
            case ePlayerState.MovingObject:
		        updateMovingObject();
                m_oItemPicker.update();
                break;

            case ePlayerState.Normal:
                updateMove();
                m_oItemPicker.update();
                break;

            case ePlayerState.HiddenBoxAndMoving: //Moving an object with the box
                updateHiddenBoxAndMoving();
                break;

            case ePlayerState.ToHideInBox:
                // Once the jump time has passed, the player lands on the target, is hidden and the
                // box closes.
                if( m_fStateTimer > m_fHideInBoxTime ) { //The box grows until it is big enough...

                    position = m_vTargetHideBoxPosition;
                    changeState( ePlayerState.HiddenInBox );

                    AudioManager.play( "Box_Close", 1, false, "sound" );
                    UnityUtils.makeVisible( gameObject, false );
                    playBoxAnim( eBoxAnimations.Idle );
                } else {

                    // The curve parameter runs from 0 to 1 over m_fHideInBoxTime.
                    transform.position =  UnityUtils.interpolate( m_oHideToBoxJumpCurve, m_vInitialHideBoxPosition, m_vTargetHideBoxPosition , m_fStateTimer/m_fHideInBoxTime );
                }
                // Marks the player as visible for the whole jump.
                m_fCamouflagePercentage = 0;
                break;

            case ePlayerState.HiddenInBox:
                updateMoveInBox();
                m_oItemPicker.update();
                break;

            case ePlayerState.ToNormal: //Exiting box
                // Once the jump time has passed, the player lands, returns to Normal and the box
                // stays open.
                if( m_fStateTimer > m_fExitBoxTime ) { //The box jumps out...
                    position = m_vTargetHideBoxPosition;
                    changeState( ePlayerState.Normal );
                    playAnim( ePlayerAnimations.Idle );
                    playBoxAnim( eBoxAnimations.IdleOpened );
                } else {
                    transform.position =  UnityUtils.interpolate( m_oHideToBoxJumpCurve, m_vInitialHideBoxPosition, m_vTargetHideBoxPosition , m_fStateTimer/m_fExitBoxTime );
                }
                m_fCamouflagePercentage = 0;
                break;
        }
	}
    
    public void hideInBox( Transform _oBox )
    {
        // Counted on every call, including repeated triggers.
        DataManager.Instance.savedData.m_iBoxesUsed++;

        m_oBoxToHide = _oBox;
        m_oBoxAnimator = UnityUtils.getComponentInHierarchySmartly<Animator>( _oBox );
        m_oBoxTongue = UnityUtils.getComponentInChildren<Transform>( _oBox,"B_Tongue_AttachFly" );

        changeState( ePlayerState.ToHideInBox );
        AudioManager.play( "Chameleon_JumpIntoBox", 1, false, "sound" );

        m_vInitialHideBoxPosition = transform.position;
        m_vTargetHideBoxPosition = _oBox.position;
        // Looks 1 unit down from the box and places the landing 0.49 above the hit; with no hit
        // the box position itself is used.
        if( sPhysics.linecast( m_vTargetHideBoxPosition, m_vTargetHideBoxPosition-Vector3.up, LayerManager.sceneCollisions ) ) {
            m_vTargetHideBoxPosition = sPhysics.point+Vector3.up*0.49f;
        }
        playAnim( ePlayerAnimations.JumpIn );
        playBoxAnim( eBoxAnimations.JumpIn );
    }


    public void playAnim( ePlayerAnimations _iAnim)
    {
        // Sets the integer the player's animator controller switches clips on.
        m_oAnimator.SetInteger( "state", (int)_iAnim );
    }

    public void playAdditiveAnim( ePlayerAdditiveAnimations _iAnim)
    {
        m_oAnimator.SetInteger( "stateAdditive", (int)_iAnim );
        m_bAdditiveAnimation = true;
    }

    public void playBoxAdditiveAnim( eBoxAdditiveAnimations _iAnim)
    {
        // Needs a box animator cached by hideInBox or loadCheckpointData.
        m_oBoxAnimator.SetInteger("stateAdditive", (int)_iAnim );
        m_bAdditiveAnimation = true;
    }
    
    /// <summary>
    /// Plays the eating animation on the box while hidden, otherwise on the player.
    /// </summary>
    public void eatFly()
    {
        AudioManager.play( "EatFly", 1, false, "sound" );

        if( m_oBoxToHide ) {
            playBoxAdditiveAnim( eBoxAdditiveAnimations.Eat );
        } else {
            playAdditiveAnim( ePlayerAdditiveAnimations.Eat );
        }
    }

    public void playBoxAnim( eBoxAnimations _iBoxAnim)
    {
        // Needs m_oBoxAnimator set; it stays cached after the player leaves a box.
        m_oBoxAnimator.SetInteger( "state", (int)_iBoxAnim );
    }

    public void saveCheckpointData()
    {
        // Records only the box and the in-box flag; position is not stored here.
        if( m_oBoxToHide!=null ) {
            m_oCheckpointBox = m_oBoxToHide;
            m_bCheckpointInBox = true;
        } else {
            m_oCheckpointBox = null;
            m_bCheckpointInBox = false;
        }
    }

    public void loadCheckpointData()
    {
        // Restores the box state directly, skipping the jump, and hides the player mesh.
        if( m_bCheckpointInBox ) {
            m_oBoxToHide = m_oCheckpointBox;
            m_oBoxAnimator = UnityUtils.getComponentInHierarchySmartly<Animator>( m_oBoxToHide );
            changeState( ePlayerState.HiddenInBox );
            UnityUtils.makeVisible( gameObject, false );
            m_oAnimator.SetInteger( "state", (int)ePlayerAnimations.Didle  );
            m_oBoxAnimator.SetInteger( "state", (int)eBoxAnimations.Idle );
        } else {
            m_oBoxToHide = null;
            changeState( ePlayerState.Normal );
            UnityUtils.makeVisible( gameObject, true );
            m_oAnimator.SetInteger( "state", (int)ePlayerAnimations.Idle  );

            // Resets the last used box's animator, if any, to its RunIn state.
            if( m_oBoxAnimator!=null ) {
                m_oBoxAnimator.SetInteger( "state", (int)eBoxAnimations.RunIn  );
            }
        }
    }

    public void playTouchAnim( Vector3 _vTargetCenter, bool _bHit)
    {
    }

	void OnTriggerEnter( Collider collider )
	{
        // Triggers are told apart by game object name only.
        string sName = collider.gameObject.name;
        if( sName=="buttonTrigger") {
            m_oAnimator.SetInteger( "OnButton", 1 ); //Only one type
            StatePlay.Instance.m_bButtonUsed = true;
        } else if( sName=="mutationTrigger") {
            playTouchAnim( collider.transform.position, false );
            DataManager.Instance.savedData.m_iMutationSwitchHits++;
        } else if( sName=="box" ) {
            // Any trigger named "box" starts hiding at once, whatever the current state.
            hideInBox( collider.transform );
        }
	}

	void OnTriggerStay( Collider collider ) //Use Exit and stay because if the thing stays there the player will change animations for a sec anyway
	{
        string sName = collider.gameObject.name;
        if( sName=="pushZone" && m_iState!=ePlayerState.ToHideInBox && m_iState!=ePlayerState.ToNormal ) { //Not while jumping into or out of a box

			// Runs on every physics step while the player is inside the zone, so the direction and
			// state are refreshed continuously.
			m_vPushDirection = collider.gameObject.transform.forward;

            //Only if I am moving kind-of towards the mover
			if( UnityUtils.unsignedAngle( m_vMotion.toVector2xz(), m_vPushDirection.toVector2xz()) < 30) {
                //Hide in Box can still be made to work, box should not move in that case...
                m_oMovedObject = collider.transform.parent.gameObject;
                // The zone's parent is the object that moves, and its first child marks where the
                // player must stand.
                m_vMovedObjectAnchor = collider.transform.GetChild( 0 ).transform.position;
                // Outside a box the push animation plays; inside one the box keeps its own
                // animation.
                if( m_oBoxToHide==null) {
					playAnim( ePlayerAnimations.PushIdle );
					changeState( ePlayerState.MovingObject );
                } else {
					changeState( ePlayerState.HiddenBoxAndMoving );
                }
            } else { //not moving towards it
                // Turning away from the zone drops back to the plain walking or box state.
                if( m_oBoxToHide==null) {
                    playAnim( ePlayerAnimations.Moving );
                    changeState( ePlayerState.Normal ); //in case I was moving before
                } else {
                    changeState( ePlayerState.HiddenInBox );
                }
            }
        }
	}

	void OnTriggerExit( Collider collider )
	{
        string sName = collider.gameObject.name;
        if( sName=="buttonTrigger") {
            m_oAnimator.SetInteger( "OnButton", 0 ); //Only one type
        } else if( sName=="pushZone" && m_iState!=ePlayerState.ToHideInBox && m_iState!=ePlayerState.ToNormal ) {
            // Leaving a push zone restores walking or plain box movement, except during box jumps.
            if( m_oBoxToHide==null) {
                playAnim( ePlayerAnimations.Moving );
                changeState( ePlayerState.Normal ); //in case I was moving before
            } else {
                changeState( ePlayerState.HiddenInBox );
            }
        }
	}
}
