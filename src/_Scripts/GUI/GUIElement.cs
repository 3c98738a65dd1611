/*
 * Builds a menu tree of selectable elements. Each element finds its parent and children once in
 * Start, tracks one selected child, and can draw a textured quad of size m_vSize. The element
 * flagged as director drives each frame from update: holders fire events down the chain of
 * selected elements, every element's animator advances recursively, and touches and mouse hovers
 * are raycast against the UI layer. changeElement moves the selection, plays
 * "onUnselect"/"onSelect" down the new chain, switches cameras and freezes the director while the
 * camera blends.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

[Serializable]
public class GUIElement : MonoBehaviour
{
    [HideInInspector]
    public GUIEventHolder m_oEventHolder;

    //
    // hierarchy
    //
    [HideInInspector]
    public GUIAnimator m_oAnimator;
    [HideInInspector]
    public GUIElement m_oParent;        // the parent of this element
    public bool m_bEnableSelection; // can this element be selected by parent?
    public bool m_bEnableEvents = true;
    public GUIElement m_oSelectedElement;   // the selected child of this element
    /// <summary>
    /// When set, enabled children get updateEventsPassive during each event pass even while not
    /// selected.
    /// </summary>
    public bool m_bForceChildPassiveUpdate;
    private GUIElement[] m_aoElements = new GUIElement[0];  // my children
    private GUIAnimator[] m_aoAnimators = new GUIAnimator[0];   // my children animator
    private Renderer[] m_aoRenderers = new Renderer[0];
    /// <summary>
    /// Only an element with this flag does work in update; changeElement freezes the first director
    /// found among ancestors.
    /// </summary>
    public bool m_bDirector;            // updater
    /// <summary>
    /// Seconds left during which the director's update returns early. changeElement sets it to the
    /// camera blend time, and only a director counts it down.
    /// </summary>
    private float m_fFreezeTime;
    /// <summary>
    /// Advances this element's animator from Unity's Update, independent of the director.
    /// </summary>
    public bool m_bSelfUpdate;

    //
    // graphic representation
    //
    public bool m_bPlayParentAnims;
    /// <summary>
    /// Children read these in getChangedElementAuto: a sibling counts only within this angle in
    /// degrees of the input direction and within the radius below.
    /// </summary>
    public float m_fAutoChangeAngle = 60;
    public float m_fAutoChangeRadius = 4;
    public bool m_bCamera2D;    // use the 2D camera instead of the main camera?
    public GameCamera m_oCamera;    // disable current camera and enable the new one
    /// <summary>
    /// Values seen by the last refresh; refresh rebuilds or removes the mesh only when m_oMaterial
    /// or m_vSize differs from them.
    /// </summary>
    private Vector2 m_vLastSize;
    private Material m_oLastMaterial;
    public Vector2 m_vSize;
    public Material m_oMaterial;    // modify the MeshRenderer and MeshFilter of this gameObject (used (for example) in the button representation)
    private MeshRenderer m_oRenderer;
    private Mesh m_oMesh;
    private GUIElement m_oLastMouseOver;

    //
    // Accessors
    //
    public void Awake()
    {
        m_oEventHolder = gameObject.GetComponent<GUIEventHolder>();
        m_oAnimator = GetComponent<GUIAnimator>();
        m_oRenderer = GetComponent<MeshRenderer>();
    }

    // WARNING! THE CHILDREN HIERARGHY SHOULD BE FIXED BEFORE ANY START IS CALLED (scripting execution order)
    private void Start()
    {
        // parent
        m_oParent = UnityUtils.getComponentAscending<GUIElement>(gameObject);

        // children
        if (UnityUtils.isNullOrEmpty(m_aoElements))
        {
            // The private arrays start empty, so collection runs on the first Start; children
            // added or moved afterwards are not seen.
            m_aoElements = UnityUtils.getComponentsInChildren<GUIElement>(transform, 1);
            m_aoAnimators = UnityUtils.getComponentsInChildren<GUIAnimator>(transform, 1);
            m_aoRenderers = UnityUtils.getComponentsInChildren<Renderer>(transform, 10);
        }

        // select the child
        if (m_oSelectedElement != null)
        {
            
            // The initially selected child starts in its "selected" pose rather than playing
            // "onSelect".
            m_oSelectedElement.play("selected");
        }

        // representation (mesh)
        if (m_oRenderer != null)
        {
            if (m_oMaterial)
            {
                MeshFilter tMeshFilter = GetComponent<MeshFilter>();
                if (tMeshFilter != null)
                {
                    if (tMeshFilter.sharedMesh == null)
                    {
                        m_oMesh = UnityUtils.getQuad(m_vSize);

                        if (tMeshFilter == null)
                        {
                            tMeshFilter = gameObject.AddComponent<MeshFilter>();
                        }
                        tMeshFilter.sharedMesh = m_oMesh;
                    }
                }
            }
        }

        // On this first call m_oLastMaterial is null and m_vLastSize is zero, so refresh builds a
        // fresh quad whenever a material is set. With size (2,1) and no material, it destroys any
        // MeshRenderer and MeshFilter right away.
        refresh();
    }

    /// <summary>
    /// Repeats the Start step that shows the selected child as "selected", for use after Start has
    /// already run.
    /// </summary>
    public void manualStart()
    {
        if (m_oSelectedElement != null)
        {

            m_oSelectedElement.play("selected");
        }
    }

    /// <summary>
    /// Restores the captured pose on this element's animator and on the child animators collected
    /// in Start.
    /// </summary>
    public void annulAnimationChanges()
    {
        if (m_oAnimator)
        {
            m_oAnimator.annulAnimationChanges();
        }

        for (int i = 0; i < m_aoAnimators.Length; i++)
        {
            m_aoAnimators[i].annulAnimationChanges();
        }
    }

    /// <summary>
    /// Recaptures the base pose of the same animators, so later clips play relative to where the
    /// objects now stand.
    /// </summary>
    public void updateInitialization()
    {
        if (m_oAnimator)
        {
            m_oAnimator.updateInitialData();
        }

        for (int i = 0; i < m_aoAnimators.Length; i++)
        {
            m_aoAnimators[i].updateInitialData();
        }
    }

    /// <summary>
    /// Ensures a MeshRenderer with m_oMaterial and a MeshFilter holding a quad; an existing m_oMesh
    /// is reused at the size it was built with.
    /// </summary>
    private void initializeFilterAndRenderer()
    {
        // representation (renderer)
        m_oRenderer = GetComponent<MeshRenderer>();
        if (m_oRenderer == null)
        {
            m_oRenderer = gameObject.AddComponent<MeshRenderer>();
        }
        m_oRenderer.material = m_oMaterial;

        if (m_oMesh == null)
        {
            m_oMesh = UnityUtils.getQuad(m_vSize);
        }

        // representation (mesh)
        MeshFilter tMeshFilter = GetComponent<MeshFilter>();
        if (tMeshFilter == null)
        {
            tMeshFilter = gameObject.AddComponent<MeshFilter>();
        }
        tMeshFilter.sharedMesh = m_oMesh;
    }

    public void setMaterial(Material _oMaterial)
    {
        m_oMaterial = _oMaterial;

        // Unity's boolean test also fails for a renderer destroyed by refresh, so a new one is
        // created before use.
        if (!m_oRenderer)
        {
            initializeFilterAndRenderer();
        }

        m_oRenderer.material = _oMaterial;
    }

    public void setColor(Color _oColor)
    {
        MeshRenderer tMeshRenderer = GetComponent<MeshRenderer>();
        if (tMeshRenderer)
        {
            // Reading Renderer.material gives this renderer its own material instance, so the
            // change stays off objects that share the material.
            UnityUtils.setColor(tMeshRenderer.material, _oColor);
        }
    }

    public void setAlpha(float _fValue)
    {
        MeshRenderer tMeshRenderer = GetComponent<MeshRenderer>();
        if (tMeshRenderer)
        {
            UnityUtils.setAlpha(tMeshRenderer.material, _fValue);
        }
    }

    //
    // Methods
    //
    public void changeElement(GUIElement _oElement)
    {
        // _oElement must be non-null. The old selection plays "onUnselect" before the new one
        // plays "onSelect".
        if (m_oSelectedElement != null)
        {
            m_oSelectedElement.play("onUnselect");
        }
        m_oSelectedElement = _oElement;
        m_oSelectedElement.play("onSelect");

        // change cameras if exist
        if (_oElement.m_oSelectedElement != null)
        {
            // The recursion replays "onSelect" down the whole chain below the new selection, and a
            // nested element may switch the camera as well.
            _oElement.changeElement(_oElement.m_oSelectedElement);
        }

        if (_oElement.m_oCamera != null )
        {
            // The camera blend time doubles as the freeze. The director skips events and
            // animations for 0.5 s, about 30 frames at 60 fps, so input cannot act mid-transition.
            float fTimeTarget = 0.5f;
            CameraManager.Instance.setCamera(_oElement.m_oCamera, fTimeTarget);
            if (m_bDirector)
            {
                m_fFreezeTime = fTimeTarget;
            }
            else
            {
                // look for one director
                GUIElement[] aoDirectors = UnityUtils.getAllComponentsAscending<GUIElement>(gameObject);
                if (aoDirectors != null)
                {
                    // Only ancestors flagged as director are kept, and the first one is frozen.
                    aoDirectors = (from guiElement in aoDirectors where guiElement.m_bDirector == true select guiElement).ToArray();
                    aoDirectors[0].m_fFreezeTime = fTimeTarget;
                }
            }
        }
    }

    /// <summary>
    /// Plays the name on this animator. Children with m_bPlayParentAnims get the same name through
    /// their own overrides, and the other children are sent to "idle".
    /// </summary>
    public virtual void play(string _sName)
    {
        if (m_oAnimator)
        {
            m_oAnimator.playAnim(_sName);
        }
        for (int i = 0; i < m_aoElements.Length; i++)
        {
            if (m_aoElements[i].m_bPlayParentAnims)
            {
                m_aoElements[i].play(_sName);
            }
            else
            {
                m_aoElements[i].play("idle");
            }
        }
    }

    /// <summary>
    /// Propagates like the string overload, but followers receive the GUIAnimation object itself,
    /// so it plays even where no clip of that name is registered.
    /// </summary>
    public virtual void play(GUIAnimation _oAnim)
    {
        if (m_oAnimator)
        {
            m_oAnimator.playAnim(_oAnim);
        }
        for (int i = 0; i < m_aoElements.Length; i++)
        {
            if (m_aoElements[i].m_bPlayParentAnims)
            {
                m_aoElements[i].play(_oAnim);
            }
            else
            {
                m_aoElements[i].play("idle");
            }
        }
    }

    // return true if the mouse generates a change
    public bool updateMouseOver()
    {
        // Only a selectable element that is not already its parent's selection reacts, and only
        // while the mouse is moving. A true result makes the director skip the rest of hover
        // handling.
        if (m_bEnableSelection)
        {
            if (m_oParent != null && m_oParent.m_oSelectedElement != this)
            {
                if (MyInputManager.isMouseMoving())
                {
                    m_oParent.changeElement(this);
                    return true;
                }
            }
        }
        return false;
    }

    public GUIElement getChangedElementAuto()
    {
        // Chooses among the parent's other selectable children using the parent's radius and
        // angle. Example with radius 4 and angle 60: a sibling 3 units away at 20 degrees from the
        // input is a candidate, while one 5 units away or at 70 degrees is not. The nearest
        // candidate wins, and null means none qualified.
        if (m_oParent)
        {
            List<GUIElement> aoCandidates = new List<GUIElement>();

            GUIElement[] aoElements = m_oParent.m_aoElements;
            float fAutoChangeRadius = m_oParent.m_fAutoChangeRadius;
            float fAutoChangeAngle = m_oParent.m_fAutoChangeAngle;

            // select candidates from idle elements
            for (int i = 0; i < aoElements.Length; i++)
            {
                if (aoElements[i].transform != transform && aoElements[i].m_bEnableSelection)
                {
                    Vector3 vElementWorldPosition = aoElements[i].transform.position;
                    // Left vector or (D-Pad)
                    Vector3 vInputWorldDirection = sLines.toVector3xy(InControl.InputManager.ActiveDevice.LeftStickVector);
                    // A centred stick falls back to the D-pad, so either input can steer.
                    if (UnityUtils.isZero(vInputWorldDirection))
                    {
                        vInputWorldDirection = sLines.toVector3xy(InControl.InputManager.ActiveDevice.DPadVector);
                    }
                    // The input is an xy vector in the camera's frame; this converts it to world
                    // space so it can be compared with world positions.
                    vInputWorldDirection = getCamera().transform.TransformDirection(vInputWorldDirection);

                    if (Vector3.Distance(vElementWorldPosition, transform.position) < fAutoChangeRadius && Vector3.Angle(vElementWorldPosition - transform.position, vInputWorldDirection) < fAutoChangeAngle)
                    {
                        aoCandidates.Add(aoElements[i]);
                    }
                }
            }

            // the nearest candidate
            float fDistance = 999999f;
            int indexNearest = -1;
            for (int i = 0; i < aoCandidates.Count; i++)
            {
                float fCandidateDistance = Vector3.Distance(aoCandidates[i].transform.position, transform.position);
                if (fCandidateDistance < fDistance)
                {
                    fDistance = fCandidateDistance;
                    indexNearest = i;
                }
            }

            if (indexNearest != -1)
            {
                return aoCandidates[indexNearest];
            }
        }
        return null;
    }

    public virtual void updateEventsRecursive()
    {
        // This holder runs before its selected child's. GUIEventHolder yields when a deeper holder
        // has the same activator, and its static flag stops processing after one event per frame.
        if (m_bEnableEvents)
        {
            if (m_oEventHolder)
            {
                m_oEventHolder.update();
            }
        }

        // Selected element event
        if (m_oSelectedElement != null)
        {
            m_oSelectedElement.updateEventsRecursive();
        }

        // Unselected children receive only the passive hook, which does nothing unless a subclass
        // overrides it.
        if (m_bForceChildPassiveUpdate)
        {
            for (int i = 0; i < m_aoElements.Length; i++)
            {
                if (m_aoElements[i].m_bEnableEvents)
                {
                    m_aoElements[i].updateEventsPassive();
                }
            }
        }
    }

    public virtual void updateEventsPassive() { }

    /// <summary>
    /// Unlike events, animation reaches every child element, selected or not.
    /// </summary>
    public void updateAnimationsRecursive()
    {
        // animation
        if (m_oAnimator)
        {
            m_oAnimator.update();
        }

        // children element
        for (int i = 0; i < m_aoElements.Length; i++)
        {
            m_aoElements[i].updateAnimationsRecursive();
        }
    }

    private void refresh()
    {
        // With no material, the renderer and filter are removed with DestroyImmediate, so later
        // GetComponent calls in the same frame find neither.
        if (m_oMaterial != m_oLastMaterial || m_vLastSize != m_vSize)
        {
            if (m_oMaterial != null)
            {
                m_oRenderer = GetComponent<MeshRenderer>();
                if (m_oRenderer == null)
                {
                    m_oRenderer = gameObject.AddComponent<MeshRenderer>();
                }

                m_oMesh = UnityUtils.getQuad(m_vSize);

                MeshFilter tMeshFilter = GetComponent<MeshFilter>();
                if (tMeshFilter == null)
                {
                    tMeshFilter = gameObject.AddComponent<MeshFilter>();
                }
                tMeshFilter.sharedMesh = m_oMesh;
            }
            else
            {
                if (GetComponent<MeshRenderer>() != null)
                {
                    DestroyImmediate(GetComponent<MeshRenderer>());
                }
                if (GetComponent<MeshFilter>() != null)
                {
                    DestroyImmediate(GetComponent<MeshFilter>());
                }
            }
        }
        m_vLastSize = m_vSize;
        m_oLastMaterial = m_oMaterial;
    }

    private void Update()
    {
        if (m_bSelfUpdate)
        {
            if (m_oAnimator)
            {
                m_oAnimator.update();
            }
        }
    }

    private Camera getCamera()
    {
        if (m_bCamera2D)
        {
            return CameraManager.Instance.m_oCamera2D;
        }
        return CameraManager.Instance.m_oCamera;
    }

    // only one director (updater)
    public virtual void update()
    {
        if (m_bDirector)
        {
            // Reset here, so at most one holder event plays per director frame.
            GUIEventHolder.m_bEventPlayed = false;

            // freeze
            m_fFreezeTime -= Time.deltaTime;
            // While frozen, touch and hover handling below is skipped as well.
            if (m_fFreezeTime > 0f)
            {
                return;
            }

            updateEventsRecursive();
            updateAnimationsRecursive();
        }

        if (m_bDirector)
        {
            GameObject tObject = null;
            GUIElement tGUIElement = null;

            if (MyInputManager.hasTouch(UnityEngine.TouchPhase.Began))
            {
                Vector2 vTouchPosition = MyInputManager.m_vTouchPosition;
                vTouchPosition = Input.mousePosition;
                // Rays start from the mouse position through the camera chosen by m_bCamera2D and
                // hit only UI-layer colliders; Began rays reach 2000 units and Ended rays 1000.
                Ray tRay = getCamera().ScreenPointToRay(vTouchPosition);
                Debug.DrawLine(tRay.origin, tRay.origin + (tRay.direction * 100f), Color.white, 10f);
                RaycastHit tRayHit;
                if (Physics.Raycast(tRay, out tRayHit, 2000f, LayerManager.UIlayer))
                {
                    tObject = tRayHit.collider.gameObject;
                    GUIEventHolder tHolder = tObject.GetComponent<GUIEventHolder>();
                    if (tHolder != null)
                    {
                        tHolder.touch();
                    }
                }
            }

            if (MyInputManager.hasTouch(UnityEngine.TouchPhase.Ended))
            {
                Vector2 vTouchPosition = MyInputManager.m_vTouchPosition;
                vTouchPosition = Input.mousePosition;
                Ray tRay = getCamera().ScreenPointToRay(vTouchPosition);
                RaycastHit tRayHit;
                if (Physics.Raycast(tRay, out tRayHit, 1000f, LayerManager.UIlayer))
                {
                    tObject = tRayHit.collider.gameObject;
                    GUIEventHolder tHolder = tObject.GetComponent<GUIEventHolder>();
                    if (tHolder != null)
                    {
                        tHolder.untouch();
                    }
                }
            }

            // Hover is checked only when no touch ray hit anything this frame.
            if (tObject == null)
            {
                Vector2 vTouchPosition = MyInputManager.m_vTouchPosition;
                vTouchPosition = Input.mousePosition;
                Ray tRay = getCamera().ScreenPointToRay(vTouchPosition);
                RaycastHit tRayHit;
                if (Physics.Raycast(tRay, out tRayHit, 2000f, LayerManager.UIlayer))
                {
                    tObject = tRayHit.collider.gameObject;
                    tGUIElement = tObject.GetComponent<GUIElement>();
                    // A selection change ends this frame's processing.
                    if (tGUIElement != null && tGUIElement.updateMouseOver())
                    {
                        return;
                    }
                    // The hover marker is looked for on the hit object, then among its parent's
                    // immediate children, then in its own children.
                    MouseOverAnimation tMouseOver = tObject.GetComponent<MouseOverAnimation>();
                    if (tMouseOver == null && tObject.transform.parent != null)
                    {
                        tMouseOver = UnityUtils.getComponentInImmediateChildren<MouseOverAnimation>(tObject.transform.parent);
                    }
                    if (tMouseOver == null)
                    {
                        tMouseOver = tObject.transform.GetComponentInChildren<MouseOverAnimation>();
                    }
                    if (tMouseOver != null)
                    {
                        tMouseOver.m_bMouseOver = true;
                    }
                }
            }
        }
    }
}
