/*
 * Places this object once in Awake relative to the HUD camera through GUIManager, then disables
 * its GUIPutAt2DCamera component. In the editor outside play mode, gizmo drawing reapplies the
 * placement so edits show at once.
 */
using UnityEngine;

public class GUIPutAt2DCamera : MonoBehaviour
{

    public bool m_bPixels;
    public Vector2 m_vOffset = Vector2.zero;
    public float m_fZNearFarPercentage = 0.5f;

    void Awake()
    {
        putAt2DCamera();
        GetComponent<GUIPutAt2DCamera>().enabled = false;
    }

    private void putAt2DCamera()
    {
        Transform tMyTransform = transform;
        GUIManager.Instance.setTransformAt2D(ref tMyTransform, m_vOffset, m_fZNearFarPercentage, m_bPixels);
    }

    // for debug
    void OnDrawGizmos()
    {
        if (!Application.isPlaying)
        {
            putAt2DCamera();
        }
    }
}
