/*
 * Fades between colours over time, either on a camera-facing quad (3D, advanced in Update) or as a
 * full-screen GUI texture (2D, advanced in OnGUI). fadeScreen picks the colours and curve and sets
 * which mode runs; both modes share the timer, curve and colour list, so a new fade replaces the
 * current one.
 */
using UnityEngine;

public class FadeManager : MonoBehaviour
{
	
	private static FadeManager instance = null;
	public MeshRenderer m_oQuadRenderer;
	public Texture m_oTexture;
	public Texture m_oLoadingTexture;
	private bool m_bFading3D;
	private bool m_bFading2D;
	public bool m_bShowLoadingMark;
	private float m_fFadeTime;
	private float m_fTimer;
	private float m_fFadeInterval;
	private AnimationCurve m_oCurve;
	public AnimationCurve m_oLoadingMarkCurve;
	public AnimationCurve m_oFadeInCurve;
	public AnimationCurve m_oFadeOutCurve;
	private Color[] m_aoColors;

	private FadeManager()
	{
	}
	
	public static FadeManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = GameObject.Find("FadeManager").GetComponent<FadeManager>();
			}			return instance;
		}
	}
	
	public void disable3DFade()
	{
		m_oQuadRenderer.enabled = false;
	}
	
	public bool isFading()
	{
		return m_bFading2D || m_bFading3D;
	}

	private void fade(float _fTime, AnimationCurve _aCurve, params Color[] _aoColors)
	{
		if (_aoColors.Length < 0)
			return;

		m_fFadeTime = _fTime;
		m_fTimer = 0;
		m_oCurve = _aCurve;
		m_aoColors = _aoColors;
		// Curve output 0..1 is split into Length-1 equal spans, one per pair of neighbouring
		// colours; two colours give one span of 1, three give spans of 0.5.
		m_fFadeInterval = 1/(float)(m_aoColors.Length-1);
	}
	
	public void clearFade()
	{
		m_oQuadRenderer.enabled = false;
		m_bFading2D = false;
	}

	public void fadeScreen(eFadeType _iType, bool _b3D, float _fTime, AnimationCurve _oCustomCurve, float _fZ, params Color[] _aoColors)
	{
		Color oColor = _aoColors[0];
		switch (_iType)
		{
			case eFadeType.FadeIn:
				// FadeIn and FadeOut use only the first colour, going from or to its transparent
				// copy on the built-in curves; other types use all colours and the custom curve.
				fade(_fTime, m_oFadeInCurve, new Color(oColor.r, oColor.g, oColor.b, 0), oColor);
				break;
			case eFadeType.FadeOut:
				fade(_fTime, m_oFadeOutCurve, oColor, new Color(oColor.r, oColor.g, oColor.b, 0));
				break;
			default:
				fade(_fTime, _oCustomCurve, _aoColors);
				break;
		}
		
		if (_b3D)
		{
			m_bFading2D = false;
			m_bFading3D = true;
			init3DFade(_fZ);
		}
		else
		{
			m_bFading3D = false;
			m_bFading2D = true;
		}
	}
	
	private void init3DFade(float _fZ)
	{
		m_oQuadRenderer.enabled = true;
		
		Transform oCameraTransform = CameraManager.Instance.m_oCamera.transform;
		m_oQuadRenderer.transform.position = oCameraTransform.position + oCameraTransform.forward * _fZ;
		m_oQuadRenderer.transform.setDirection (oCameraTransform.position - m_oQuadRenderer.transform.position, oCameraTransform.up);
		
		float vertFOV = CameraManager.Instance.m_oCamera.fieldOfView;
		Vector3 s = Vector3.one;
		// A height of 2·tan(fov/2)·z fills the vertical view at distance z, e.g. fov 60, z 1 gives
		// about 1.15; the width is 1.8 times that.
		s.y = Mathf.Tan(vertFOV*Mathf.Deg2Rad*0.5f)*_fZ*2;
		s.x = s.y*1.8f;
		m_oQuadRenderer.transform.localScale = s;						
		
		m_oQuadRenderer.material.setColor(m_aoColors[0]);
	}
	
	private void end3DFade()
	{
		m_bFading3D = false;
		// The quad stays enabled when the fade ended at 0.05 alpha or more, so the screen stays
		// covered.
		if (m_oQuadRenderer.material.color.a < 0.05f)
			m_oQuadRenderer.enabled = false;
	}
	
	private void Update()
	{
		if (m_bFading3D)
		{
			m_fTimer += Time.deltaTime;
			float t = m_fTimer / m_fFadeTime;
			
			float fade = m_oCurve.Evaluate(t);
			fade = Mathf.Clamp(fade, 0, 0.999f);
			// Clamping below 1 keeps the next index in range. With three colours and fade 0.7,
			// index 1 and blend 0.4 between colours 1 and 2.
			int iIndex = (int) (fade/m_fFadeInterval);
			m_oQuadRenderer.material.setColor(Color.Lerp(m_aoColors[iIndex%m_aoColors.Length],m_aoColors[(iIndex+1)%m_aoColors.Length],fade/m_fFadeInterval-iIndex));
			
			if (t > 1)
			{
				end3DFade();
			}
		}
	}
	
	private void OnGUI()
	{		
		if (m_bFading2D)
		{
			// OnGUI can run several times per frame, so time advances only on repaint events.
			if (Event.current.type == EventType.Repaint)
				m_fTimer += Time.deltaTime;
			float t = m_fTimer / m_fFadeTime;
			
			float fade = m_oCurve.Evaluate(t);
			fade = Mathf.Clamp(fade, 0, 0.999f);
			int iIndex = (int) (fade/m_fFadeInterval);
			GUI.color = Color.Lerp(m_aoColors[iIndex],m_aoColors[(iIndex+1)%m_aoColors.Length],fade/m_fFadeInterval-iIndex);
			Rect r = new Rect(0,0,Screen.width,Screen.height);
			GUI.DrawTexture(r, m_oTexture);
			
			if (t > 1)
			{
				// A 2D fade stops, and hides the loading mark, only once past its end and nearly
				// transparent; an opaque result keeps drawing.
				if (GUI.color.a < 0.05f)
				{
					m_bFading2D = false;
                    m_bShowLoadingMark = false;
				}
			}

			if (m_bShowLoadingMark)
			{
				Color oInitial = Color.white;
				Color fin = Color.white;
				oInitial.a = m_aoColors[iIndex].a;
				fin.a = m_aoColors[(iIndex+1)%m_aoColors.Length].a;
				fade = m_oLoadingMarkCurve.Evaluate(t);
				fade = Mathf.Clamp(fade, 0, 0.999f);
				GUI.color = Color.Lerp(oInitial,fin,fade);
                GUI.DrawTexture(new Rect(UnityUtils.getConvertedWidth(1370), UnityUtils.getConvertedWidth(900) + AspectUtility.yOffset, UnityUtils.getConvertedWidth(341), UnityUtils.getConvertedWidth(64)), m_oLoadingTexture);
			}
		}
	}
}
