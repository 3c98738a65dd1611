/*
 * Plays curve-driven GUIAnimation clips on this transform as offsets from a pose captured by
 * updateInitialData. Clips are registered by name in Awake and chosen with playAnim, which resets
 * the shared timer. Each outside call to update advances that timer, and playAt evaluates the clip
 * at normalized time, either looping or chaining into a follow-up clip.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIAnimator : MonoBehaviour
{

    public GUIAnimation m_oCurrentAnimation;
    private float m_fTimer;

    /// <summary>
    /// Captured pose and axes. playAt rebuilds the transform from these every frame, so curve
    /// values never accumulate, and annulAnimationChanges restores them.
    /// </summary>
    private Vector3 m_vInitialPosition;
    private Quaternion m_vInitialRotation;
    private Vector3 m_vInitialScale;
    private Vector3 m_vUp;
    private Vector3 m_vForward;
    private Vector3 m_vRight;

    public List<GUIAnimation> m_aoPoolAnimations = new List<GUIAnimation>();
    public Vector3 m_vPositionMultiplier = Vector3.one;
    public Vector3 m_vRotationMultiplier = Vector3.one;
    public Vector3 m_vScaleMultiplier = Vector3.one;

    // all animations
    private Dictionary<string, GUIAnimation> m_aoAnimations = new Dictionary<string, GUIAnimation>();

    void Awake()
    {
        // initialization
        updateInitialData();

        // from the pool animation
        for (int i = 0; i < m_aoPoolAnimations.Count; i++)
        {
            // Dictionary.Add throws on a duplicate name, so names in the pool list must be unique.
            m_aoAnimations.Add(m_aoPoolAnimations[i].m_sName, m_aoPoolAnimations[i]);
        }

        // own animations
        GUIAnimation[] aoOwnAnimations = gameObject.GetComponents<GUIAnimation>();
        for (int i = 0; i < aoOwnAnimations.Length; i++)
        {
            // A component whose name already came from the pool is skipped, so pool entries take
            // precedence.
            if (!m_aoAnimations.ContainsKey(aoOwnAnimations[i].m_sName))
            {
                m_aoAnimations.Add(aoOwnAnimations[i].m_sName, aoOwnAnimations[i]);
            }
        }
    }

    void Start()
    {
        // The pose is captured again after every Awake has run, so a placement done in another
        // component's Awake becomes the base pose.
        updateInitialData();
    }

    public void annulAnimationChanges()
    {
        transform.position = m_vInitialPosition;
        transform.rotation = m_vInitialRotation;
        transform.localScale = m_vInitialScale;
    }

    public void updateInitialData()
    {
        m_vInitialPosition = transform.position;
        m_vInitialRotation = transform.rotation;
        m_vInitialScale = transform.localScale;

        m_vRight = transform.right;
        m_vUp = transform.up;
        m_vForward = transform.forward;
    }

    public void playAnim(string _sName)
    {
        // An unknown name falls back to "idle" when that is registered; otherwise the current clip
        // keeps playing.
        if (m_aoAnimations.ContainsKey(_sName))
        {
            // Requesting the clip that is already playing does not restart it.
            if (m_oCurrentAnimation != m_aoAnimations[_sName])
            {
                m_fTimer = 0f;
                m_oCurrentAnimation = m_aoAnimations[_sName];
            }
        }
        else if (m_aoAnimations.ContainsKey("idle"))
        {
            if (m_oCurrentAnimation != m_aoAnimations["idle"])
            {
                m_fTimer = 0f;
                m_oCurrentAnimation = m_aoAnimations["idle"];
            }
        }
    }

    public void playAnim(GUIAnimation _oAnim)
    {
        if (m_oCurrentAnimation != _oAnim)
        {
            m_fTimer = 0f;
            m_oCurrentAnimation = _oAnim;
        }
    }

    public void playAt0()
    {
        // Samples the current clip at time zero; a clip must already be set, because playAt reads
        // its duration.
        playAt(0f);
    }

    private void playAt(float _fTime)
    {
        float fDuration = m_oCurrentAnimation.m_fDuration;

        // Only one duration is removed per call: a looping 2 s clip at timer 2.1 continues at 0.1.
        // With neither loop nor follow-up, the timer keeps growing and the fraction below passes
        // 1.
        if (m_fTimer > fDuration)
        {
            // loop
            if (m_oCurrentAnimation.m_bLoops)
            {
                m_fTimer -= fDuration;
                _fTime -= fDuration;
            }
            // play another animation at the end
            else
            {
                if (!UnityUtils.isNullOrEmpty(m_oCurrentAnimation.m_sPlayAtEnd))
                {
                    // The follow-up name must be registered or the indexer throws; time past the
                    // old duration carries into the new clip.
                    m_oCurrentAnimation = m_aoAnimations[m_oCurrentAnimation.m_sPlayAtEnd];
                    m_fTimer -= fDuration;
                    _fTime -= fDuration;
                    fDuration = m_oCurrentAnimation.m_fDuration;
                }
            }
        }

        // Example: time 0.5 in a 2 s clip samples every curve at 0.25.
        float fTimer01 = (_fTime) / fDuration;

        // Offsets follow the captured right, up and forward axes, each scaled by its multiplier
        // component.
        transform.position =
            (m_vInitialPosition) +
            (m_vRight * m_oCurrentAnimation.m_oPositionX.Evaluate(fTimer01) * m_vPositionMultiplier.x) +
            (m_vUp * m_oCurrentAnimation.m_oPositionY.Evaluate(fTimer01) * m_vPositionMultiplier.y) +
            (m_vForward * m_oCurrentAnimation.m_oPositionZ.Evaluate(fTimer01) * m_vPositionMultiplier.z);

        Quaternion tRotation = Quaternion.Euler(
            m_oCurrentAnimation.m_oRotationX.Evaluate(fTimer01) * m_vRotationMultiplier.x,
            m_oCurrentAnimation.m_oRotationY.Evaluate(fTimer01) * m_vRotationMultiplier.y,
            m_oCurrentAnimation.m_oRotationZ.Evaluate(fTimer01) * m_vRotationMultiplier.z);
        // Euler angles in degrees are applied after the initial rotation, so they turn about the
        // initial local axes.
        transform.rotation = m_vInitialRotation * tRotation;

        transform.localScale = new Vector3(
            m_vInitialScale.x * m_oCurrentAnimation.m_oScaleX.Evaluate(fTimer01) * m_vScaleMultiplier.x,
            m_vInitialScale.y * m_oCurrentAnimation.m_oScaleY.Evaluate(fTimer01) * m_vScaleMultiplier.y,
            m_vInitialScale.z * m_oCurrentAnimation.m_oScaleZ.Evaluate(fTimer01) * m_vScaleMultiplier.z);
    }

    public void update()
    {
        // Called by GUIElement rather than by Unity, since the method name is lowercase.
        m_fTimer += Time.deltaTime;

        if (m_oCurrentAnimation != null)
        {
            playAt(m_fTimer);
        }
    }
}
