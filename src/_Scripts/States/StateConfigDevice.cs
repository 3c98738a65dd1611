/*
 * A game state that walks the player through binding controls on an unknown controller. Awake
 * attaches a UnityInputDevice built from the m_oUDP profile, and activate fades in and finds that
 * device again. update runs a three-step cycle. AssignInput shows the current prompt and waits for
 * any axis or button past 0.75, then retargets that mapping. Waiting requires all input released
 * and more than a second passed. Finished pops the state once m_fTimer exceeds 2.
 */
using InControl;
using UnityEngine;

public class StateConfigDevice : GameState
{		
	/* constructors */
	private StateConfigDevice() {}
	
	/* instance */
	static StateConfigDevice instance = null;
	public static StateConfigDevice Instance {
		get { if (instance == null) { instance = GameObject.Find ("StateConfigDevice").GetComponent<StateConfigDevice>(); } return instance; }
	}

	/* attributes */
	public TextMesh m_oText;
	public float m_fFadeSpeed = 1;
	public Color m_oFadeColor = Color.black;	
	
	public string[] m_aoMappingTexts;
	/// <summary>
	/// Parallel to m_aoMappingTexts and indexed by m_iButtonsMapped, so it must be at least as
	/// long.
	/// </summary>
	public InputControlType[] m_aoMappingTypes;
	
	public UnknownDeviceProfile m_oUDP;
	InputDevice m_oInputDevice;
	
	public enum eConfigState
	{
		AssignInput,
		Waiting,
		Finished
	};
	eConfigState m_iState;
	int m_iButtonsMapped;
	
	/* initializations */
	void Awake()
	{
		InputManager.AttachDevice( new UnityInputDevice( m_oUDP ) );
	}
	
	/// <summary>
	/// Stores the first attached device whose profile is m_oUDP. On false, m_oInputDevice keeps its
	/// old value, and activate ignores the result.
	/// </summary>
	public bool getInputDevice()
	{
		for ( int i=0; i<InputManager.Devices.Count; i++ ) {
			InputDevice device = InputManager.Devices[i];
			if ( device is UnityInputDevice && ((UnityInputDevice)device).Profile == m_oUDP )
			{
				m_oInputDevice = device;
				return true;
			}
		}
		
		return false;		
	}
		
	/* methods */	
	override public void activate()
	{
		FadeManager.Instance.fadeScreen( eFadeType.FadeIn, true, m_fFadeSpeed, null, 13, m_oFadeColor );
		
		getInputDevice();
	}
	
	public bool checkForAnyInput()
	{
		// With _bAssign false the type is never used, so this is true while any scanned axis or
		// any button is past the threshold.
		return checkAxisFor( InputControlType.Start, false ) || checkButtonFor( InputControlType.Start, false );
	}
	
	public bool checkAxisFor( InputControlType _iType, bool _bAssign )
	{	
		InputControlMapping[] analogMappings = m_oUDP.AnalogMappings;
		// Only the first ten analog mappings are scanned, so the profile needs at least ten.
		for ( int i=0; i < 10; i++ )
		{
			float value = analogMappings[i].Source.GetValue( m_oInputDevice );
			// The absolute value is used, so either direction of an axis counts. The first mapping
			// past 0.75 wins.
			if ( Mathf.Abs(value) > 0.75f ) {
				if ( _bAssign ) {
					// The handle becomes the enum name, for example "LeftStickX".
					analogMappings[i].Handle = _iType.ToString();
					analogMappings[i].Target = _iType;   
				}
				
				return true;
			}
		}
		
		return false;	
	}
	
	public bool checkButtonFor( InputControlType _iType, bool _bAssign )
	{
		InputControlMapping[] buttonMapping = m_oUDP.ButtonMappings;
		for ( int i=0; i < buttonMapping.Length; i++ )
		{
			float value = buttonMapping[i].Source.GetValue( m_oInputDevice );
			if ( Mathf.Abs(value) > 0.75f ) {
				if ( _bAssign ) {
					buttonMapping[i].Handle = _iType.ToString();
					buttonMapping[i].Target = _iType;   
				}
			
				return true;
			}
		}
		
		return false;		
	}
	
	public bool isAnalog( InputControlType _iType )
	{
		// Sticks and triggers are bound through analog mappings, and every other type through
		// button mappings.
		return _iType == InputControlType.LeftStickX || _iType == InputControlType.LeftStickY ||
						_iType == InputControlType.RightStickX || _iType == InputControlType.RightStickY ||
						_iType == InputControlType.LeftTrigger || _iType == InputControlType.RightTrigger;
	}
	
	override public void update()
	{		
		switch ( m_iState )
		{
			case eConfigState.AssignInput:
				if ( m_iButtonsMapped < m_aoMappingTexts.Length ) {
					m_oText.text = m_aoMappingTexts[m_iButtonsMapped];
					InputControlType type = m_aoMappingTypes[m_iButtonsMapped];
					
					if ( isAnalog( type ) ) {
						if ( checkAxisFor( type, true ) ) {
							// Moving to Waiting keeps a still-held input from being bound to the
							// next control as well.
							m_iButtonsMapped++;
							m_fTimer = 0;
							m_iState = eConfigState.Waiting;	
						}
					}					
					else {
						if ( checkButtonFor( type, true ) ) {
							m_iButtonsMapped++;
							m_fTimer = 0;
							m_iState = eConfigState.Waiting;	
						}
					}				
				}
				else {
					m_iState = eConfigState.Finished;
					m_fTimer = 0;
				}
			break;
			
			case eConfigState.Waiting:
				m_fTimer += Time.deltaTime;
				m_oText.text = "Good! Next one...";
				
				// Both conditions must hold, so holding any input keeps the prompt from advancing
				// even after the second has passed.
				if ( !checkForAnyInput() && m_fTimer > 1 ) {
					m_iState = eConfigState.AssignInput;	
				}
			break;
			
			case eConfigState.Finished:
				m_oText.text = "Thats all! Enjoy!";
				
				if ( m_fTimer > 2 ) {
					// m_fTimer was reset on entering Finished, and this case does not advance it
					// itself.
					StateManager.Instance.popState();
				}
			break;
		}
	}
	
	override public void deactivate()
	{	
		FadeManager.Instance.fadeScreen( eFadeType.FadeOut, true, m_fFadeSpeed, null, 13, m_oFadeColor );
	}

	override public void onClear()
	{
		FadeManager.Instance.clearFade();
	}
}	
