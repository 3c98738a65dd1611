/*
 * Shared game flags and menu colours, reached through a singleton that is found by name and
 * cached. Other code sets m_bSelectLevel or m_bCinematic together with m_iZeroIndexPlayerLevel.
 * firstUpdateAfterLoading then uses one of them to restore the menu selection and camera, and
 * clears it so it acts only once. setPadControl and setMouseControl set m_bStartPad and then show
 * the matching tutorial.
 */
using UnityEngine;

public class GlobalData : MonoBehaviour
{	
	/* private attributes */
	private GlobalData() {}
	
	/* instance and public methods */
	static GlobalData instance = null;
	public static GlobalData Instance {
		// The instance is looked up on first access by the GameObject name "GlobalData" and
		// cached. If no such object exists, Find returns null and GetComponent throws a
		// NullReferenceException.
		get { if (instance == null) { instance = GameObject.Find ("GlobalData").GetComponent<GlobalData>(); } return instance; }
	}		
	/* public attributes */
	public bool m_bCinematic;
	public bool m_bSelectLevel;
	public bool m_bSpeedRunMode;
	
	public Color m_oAchievedColor;
	public Color m_oNotAchievedColor;
	public Color m_oNotAchievedColorLighter;
	
	public bool m_bStartPad;	
	/// <summary>
	/// -1 means no level is chosen. Menu element names are one-based, so index 0 looks up the child
	/// named "1".
	/// </summary>
	public int m_iZeroIndexPlayerLevel = -1;
	
	public void setPadControl()
	{
		// Holding Return at the moment of the call counts as keyboard input, so the pad tutorial
		// stays hidden.
		if ( Input.GetKey( KeyCode.Return ) ) {
			m_bStartPad = false;
		}
		else {
			m_bStartPad = true;
		}
		
		setRightTutorials();
	}
	
	public void setMouseControl()
	{
		m_bStartPad = false;
		
		setRightTutorials();
	}
	
	public void firstUpdateAfterLoading()
	{
		// Level selection wins over the cinematic, and only one branch runs per call.
		if ( m_bSelectLevel ) {				
			string name = (m_iZeroIndexPlayerLevel + 1).ToString();
			GUIElement element = UnityUtils.getComponentInChildren<GUIElement>( StateMainMenu.Instance.m_oMenuDirector.gameObject, name );
		
			// The level element's parent becomes the selected menu element and switches to that
			// level.
			GUIElement parentElement = element.transform.parent.GetComponent<GUIElement>();
			StateMainMenu.Instance.m_oMenuDirector.m_oSelectedElement = parentElement;
			parentElement.changeElement( element );
		
			CameraManager.Instance.setCamera( parentElement.m_oCamera, 0 );
			
			m_bSelectLevel = false;
		}
		else if ( m_bCinematic ) {				
			// The cinematic element is named after the one-based world of the stored level, so a
			// level in world index 1 gives "cinematic2".
			string name = "cinematic" + (Scenes.getZeroIndexWorldOfLevel(m_iZeroIndexPlayerLevel) + 1).ToString();
			GUIElement element = UnityUtils.getComponentInChildren<GUIElement>( StateMainMenu.Instance.m_oMenuDirector.gameObject, name );
			
			StateMainMenu.Instance.m_oMenuDirector.changeElement( element );
		
			CameraManager.Instance.setCamera( element.m_oCamera, 0 );
			
			m_bCinematic = false;
		}
	}
	
	public void setRightTutorials()
	{		
		GameObject tutorials = GameObject.Find( "tutorials" );
		// If the scene has no "tutorials" object, nothing changes.
		if ( tutorials != null ) {
			Transform keyboard = UnityUtils.getChild( tutorials.transform, "tutorialKeyboard" );
			Transform pad = UnityUtils.getChild( tutorials.transform, "tutorialPad" );
			
			if (m_bStartPad ) {
				UnityUtils.makeVisible( keyboard, false );
				UnityUtils.makeVisible( pad, true );
			}
			else {
				UnityUtils.makeVisible( keyboard, true );
				UnityUtils.makeVisible( pad, false );
			}
		}					
	}
}
