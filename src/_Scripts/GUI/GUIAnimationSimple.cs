/*
 * Draws a texture centred on screen in OnGUI. Its size and alpha come from curves sampled at the
 * elapsed time divided by m_fTime. Other code must call start to show it and reset the timer, call
 * update each frame to advance the timer, and call end to hide it.
 */
using UnityEngine;

public class GUIAnimationSimple : MonoBehaviour {
	public Texture2D m_oTexture;
	public Vector2 m_vSize = new Vector2(100, 100);
	public bool m_bKeepAspectRatio;
	public bool m_bEnds;
	public float m_fTime = 1;
	public AnimationCurve m_oAlphaCurve;
	public AnimationCurve m_oScaleCurve;
	
	[HideInInspector]
	public bool m_bActive;
	[HideInInspector]
	public bool m_bPlayed;
	
	private float m_fTimer;
	
	public void start () {
		m_bActive = true;
		m_bPlayed = true;
		m_fTimer = 0f;
	}
	
	public void update () {
		if (m_bActive) {
			// Once the timer passes m_fTime it stops growing. It hides only when m_bEnds is set;
			// otherwise it keeps drawing the last frame.
			if (m_fTimer > m_fTime) {
				if (m_bEnds) {
					m_bActive = false;
				}
			}
			else {
				m_fTimer += Time.deltaTime;
			}
		}
	}
	
	public void end () {
		m_bActive = false;
	}
	
	void OnGUI () { 
		if (m_bActive) {
			Vector2 l_vCenter = new Vector2 (Screen.width * 0.5f, Screen.height * 0.5f);
			// With m_fTime 2 and a timer of 1, both curves are sampled at 0.5.
			float l_fScale = m_oScaleCurve.Evaluate (m_fTimer/m_fTime);
			float l_fAlpha = m_oAlphaCurve.Evaluate (m_fTimer/m_fTime);
			
			Rect l_oRect = new Rect ();
			
			// m_vSize is a fraction of the screen: a width of 1920, a size.x of 0.5 and a scale of
			// 1 give 960 pixels.
			l_oRect.width = Screen.width * m_vSize.x * l_fScale;
			
			if (m_bKeepAspectRatio) {
				// This keeps the texture's ratio: a 512x256 texture at width 960 gets height 480.
				l_oRect.height = l_oRect.width * m_oTexture.height / m_oTexture.width;
			}
			else {
				l_oRect.height = Screen.height * m_vSize.y * l_fScale;
			}
			
			l_oRect.x = l_vCenter.x - l_oRect.width * 0.5f;
			l_oRect.y = l_vCenter.y - l_oRect.height * 0.5f;
			
			Color l_oColor = new Color (1, 1, 1, l_fAlpha);
			
			GUI.color = l_oColor;
			
			GUI.DrawTexture (l_oRect, m_oTexture, ScaleMode.StretchToFill, true);
		}
	}
}
