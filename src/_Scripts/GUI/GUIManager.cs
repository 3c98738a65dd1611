/*
 * Serves as a scene singleton that holds shared button and key materials and the mouse-over
 * curves. It also places transforms in front of the orthographic HUD camera at a chosen depth
 * fraction and offset.
 */
using UnityEngine;

public class GUIManager : MonoBehaviour
{

    public Material m_oButtonGreen;
    public Material m_oButtonRed;
    public Material m_oButtonBlue;
    public Material m_oButtonYellow;
    public Material m_oButtonRB;
    public Material m_oButtonLB;
    public Material m_oKeyEscape;
    public Material m_oKeyReturn;

    public Material m_oKeyNine;
    public Material m_oKeyZero;
    public Material m_oKeyK;
    public Material m_oKeyL;

    // camera used for put elements in the screen (top/bottom, left/right)
    public Camera m_oOrtographic;

    public AnimationCurve m_oMouseOverInCurve;
    public AnimationCurve m_oMouseOverOutCurve;



    #region singleton

    private static GUIManager instance = null;
    private GUIManager() { }
    public static GUIManager Instance
    {
        get
        {
            // The instance is found lazily on first access. With zero or several instances it logs
            // an error, returns null and searches again on the next call.
            if (instance == null)
            {
                GUIManager[] instances = FindObjectsOfType(typeof(GUIManager)) as GUIManager[];

                if (instances.Length > 1)
                {
                    Debug.LogError(typeof(GUIManager).ToString() + " is a singleton but there are more than 1 in this level.");
                }
                else if (instances.Length == 0)
                {
                    Debug.LogError(typeof(GUIManager).ToString() + " is being called but there is no object in the level.");
                }
                else
                {
                    instance = instances[0];
                }
            }
            
            return instance;
        }
    }

    #endregion
    
    public void initializeButtonGraphics()
    {
        ButtonHelper[] aoButtonHelpers = FindObjectsOfType<ButtonHelper>();
    }

    public void setTransformAt2D(ref Transform _oTransform, Vector2 _vOffset, float _fPercentageZ = 0.5f, bool _bPixels = false)
    {
        // Depth is a fraction of the near plus far clip distances: near 0.3, far 100 and 0.5 put
        // the object 50.15 units along the camera's forward axis.
        Vector3 vPosition = m_oOrtographic.transform.forward * (m_oOrtographic.nearClipPlane + m_oOrtographic.farClipPlane) * _fPercentageZ;
        // With _bPixels, the offset is in raw world units along the camera's right and up axes;
        // otherwise it is scaled by UnityUtils' standard width and height.
        if (_bPixels)
        {
            // Sprite Size + HUD Camera
            vPosition += m_oOrtographic.transform.right * _vOffset.x + m_oOrtographic.transform.up * _vOffset.y;
        }
        else
        {
            // Relative to Screen size
            vPosition += m_oOrtographic.transform.right * _vOffset.x * UnityUtils.m_fStandardWidth + m_oOrtographic.transform.up * _vOffset.y * UnityUtils.m_fStandardHeight;
        }

        _oTransform.position = m_oOrtographic.transform.position + vPosition;
    }
}
