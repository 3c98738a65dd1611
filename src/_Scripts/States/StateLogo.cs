/*
 * Plays the intro logo sequence and then loads the menu scene. Awake sets the wait before the
 * second phase to the length of the logo animation's clip. update compares the inherited m_fTimer
 * against that wait: once it is passed, the follow-up animations start a single time. The menu
 * then loads when the active device accepts or when m_fGagTime more seconds have gone by.
 */
using UnityEngine;

public class StateLogo : GameState {

    private StateLogo() {
    }

    private static StateLogo instance = null;
    /// <summary>
    /// Finds the scene object named StateLogo on first use and caches its component; if no such
    /// object exists, GetComponent is called on null and throws.
    /// </summary>
    public static StateLogo Instance {
        get {
            if (instance == null) {
                GameObject gameMaster = GameObject.Find("StateLogo");
                instance = gameMaster.GetComponent<StateLogo>();
            }
            return instance;
        }
    }

	void Awake () {
        m_fUPTime = this.m_oLogoAnimation.clip.length;
	}

    public float m_fUPTime = 1f;
    public Animation m_oLogoAnimation;
    private bool m_bAnimation2Started;
    public float m_fGagTime = 10f;
    public Animation m_oSpyAnimation;
    public Animation m_oLettersAnimation;
    public Animator m_oRobotAnimator;

	// Update is called once per frame
    private bool m_bFirstUpdate = true;
	override public void update () {
        if( m_bFirstUpdate ) {
            m_bFirstUpdate = false;
        }

        if (m_fTimer > m_fUPTime) {
            // The flag limits these Play calls to the first frame past m_fUPTime; animations that
            // are not assigned are skipped.
            if( m_bAnimation2Started == false ) {
                m_bAnimation2Started = true;
                m_oLogoAnimation.Play("start1");
                if( m_oSpyAnimation != null ) {
                    m_oSpyAnimation.Play("Chameleon_CIN_LogoCOLORS1");
                }
                if( m_oLettersAnimation != null ) {
                    m_oLettersAnimation.Play("start");                    
                }
                if( m_oRobotAnimator != null ) {
                    m_oRobotAnimator.SetInteger("state", 1);
                }
            }

            // With the defaults and a 2 s logo clip, the menu loads once the timer passes 12 s
            // unless input comes first.
            if (InControlUtils.hasAccepted(InControl.InputManager.ActiveDevice) || 
                m_fTimer > m_fGagTime + m_fUPTime) {
                SceneManager.Instance.loadLevel(Scenes.m_iMenuIndex, true, 1.0f, 1.0f, true );
            }
        }
	}
}
