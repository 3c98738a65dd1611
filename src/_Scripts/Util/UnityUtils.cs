/*
 * Static helpers for a Unity project: scaling sizes from a 1920x1080 reference to the real screen,
 * vector and angle math, name and component searches through Transform hierarchies, material
 * colour and alpha, renderer visibility, a procedural quad, string and time formatting, and ray
 * casts from the mouse or a touch. initialize must run first, because it loads the font into the
 * shared GUIStyle that drawText changes on every call and measures the screen diagonal that
 * centimetersToPixelsWidth reads. Downward searches use Transform.Find or the recursive getChild,
 * while upward searches follow parent links to the root. The touch and 2D-camera helpers read
 * state from CameraManager, MyInputManager and LayerManager.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class UnityUtils {
    /// <summary>
    /// Shared by every drawText call; drawText overwrites the style's colour and size each time, so
    /// the last values stay until the next call.
    /// </summary>
    public static Font m_oFont;
    public static GUIStyle m_oStyle;
    /// <summary>
    /// Set by initialize; a 1920x1080 screen gives sqrt(1920² + 1080²) ≈ 2202.9 pixels.
    /// </summary>
    public static float m_fScreenDiagonalPixels;
    /// <summary>
    /// Reference resolution that sizes passed to drawText and getConverted* are written against.
    /// </summary>
    public static float m_fStandardWidth = 1920f;
    public static float m_fStandardHeight = 1080f;
    /// <summary>
    /// Stays -1 when initialize sees no positive dpi; getDimensions squares it, so the screen is
    /// then treated as one with a 1 cm diagonal.
    /// </summary>
    public static float m_fScreenDiagonalCentimeters = -1f;
    public static float PI = 3.14159f;
    public static float PI2 = 6.28318f;

    /// <summary>
    /// Reads Screen.width and Screen.height once, so a later resolution change is not seen until
    /// this is called again; drawText would fail on a null style before this runs.
    /// </summary>
    public static void initialize() {
        m_oFont = (Font)Resources.Load("RABBIT_ON_THE_MOON");
        m_oStyle = new GUIStyle();
        m_oStyle.font = m_oFont;
        m_fScreenDiagonalPixels = Mathf.Sqrt(Mathf.Pow(Screen.width, 2f) + Mathf.Pow(Screen.height, 2f));
        // Screen.dpi is 0 when the platform cannot report it, and that case is skipped to avoid
        // dividing by zero.
        if (Screen.dpi > 0f) {
            // Pixels divided by dots per inch gives inches, then 2.54 converts to centimetres:
            // 2202.9 px at 440 dpi is about 5.0 in, or 12.7 cm.
            m_fScreenDiagonalCentimeters = m_fScreenDiagonalPixels / Screen.dpi;
            m_fScreenDiagonalCentimeters *= 2.54f;
        }
    }

    /// <summary>
    /// For v = (0,0,1) and up = (0,1,0), Cross gives (-1,0,0), so the negation gives (1,0,0). The
    /// result is not normalized.
    /// </summary>
    public static Vector3 getRight(this Vector3 v, Vector3 vUp) {
        return -Vector3.Cross(v, vUp);
    }

    /// <summary>
    /// Same cross product without negation, so forward with up (0,1,0) gives (-1,0,0).
    /// </summary>
    public static Vector3 getLeft(this Vector3 v, Vector3 vUp) {
        return Vector3.Cross(v, vUp);
    }

    /// <summary>
    /// Mathf.Approximately uses a very small tolerance, so (0.001,0,0) is not zero.
    /// </summary>
    public static bool isZero(this Vector3 v) {
        return Mathf.Approximately(v.x, 0f) && Mathf.Approximately(v.y, 0f) && Mathf.Approximately(v.z, 0f);
    }

    public static bool isZero(this Vector2 v) {
        return Mathf.Approximately(v.x, 0f) && Mathf.Approximately(v.y, 0f);
    }

    /// <summary>
    /// Atan2(x, y) measures the heading from +y toward +x, and DeltaAngle wraps the difference into
    /// -180..180. From (0,1) to (1,0) gives +90 and to (-1,0) gives -90, so a positive result means
    /// a clockwise turn.
    /// </summary>
    public static float signedAngle(this Vector2 vFrom, Vector2 vTo) {
        float fAngleFrom = Mathf.Atan2(vFrom.x, vFrom.y) * Mathf.Rad2Deg;
        float fAngleTo = Mathf.Atan2(vTo.x, vTo.y) * Mathf.Rad2Deg;
        return Mathf.DeltaAngle(fAngleFrom, fAngleTo);
    }

    /// <summary>
    /// Range is 0..180 with no sign.
    /// </summary>
    public static float unsignedAngle(this Vector2 vFrom, Vector2 vTo) {
        return Vector2.Angle(vFrom, vTo);
    }

    /// <summary>
    /// Removes the component along the normal, which is a true projection only for a unit normal.
    /// With normal (0,2,0) and point (0,1,0) the dot product is 2 and the result is (0,-3,0).
    /// </summary>
    public static Vector3 projectOnPlane(this Vector3 vPoint, Vector3 vPlaneNormal) {
        float fDistance = Vector3.Dot(vPoint, vPlaneNormal);
        return vPoint - fDistance * vPlaneNormal;
    }

    /// <summary>
    /// Shifts the signed range into 0..360: -90 becomes 270, and -180 becomes 180.
    /// </summary>
    public static float angleFrom0to360Clockwise(this Vector2 vFrom, Vector2 vTo) {
        float fAngle = signedAngle(vFrom, vTo);
        if (fAngle < 0f) {
            fAngle += 360f;
        }
        return fAngle;
    }

    /// <summary>
    /// x and y are fractions of the screen, and size is scaled to the current width: 40 at 1280 px
    /// wide becomes 26. GUI.Label only works inside OnGUI.
    /// </summary>
    public static void drawText(string sText, float x, float y, int size, Color _color) {
        m_oStyle.normal.textColor = _color;
        m_oStyle.fontSize = getConvertedWidth(size);
        GUI.Label(new Rect(Screen.width * x, Screen.height * y, 0f, 0f), sText, m_oStyle);
    }

    /// <summary>
    /// Draws the colour-B copy at the offset first, then colour A at the given spot, so A sits on
    /// top as a shadow or outline. Offsets are screen fractions too.
    /// </summary>
    public static void drawText(string sText, float x, float y, int size, float _xOffset, float _yOffset, Color _colorA, Color _colorB) {
        drawText(sText, x + _xOffset, y + _yOffset, size, _colorB);
        drawText(sText, x, y, size, _colorA);
    }

    public static int getConvertedWidth(int _iWidth) {
        // The int product is taken before the float division and the result is truncated: 40 ×
        // 1280 = 51200, divided by 1920 is 26.67, giving 26.
        return (int)(_iWidth * Screen.width / m_fStandardWidth);
    }

    public static float getConvertedWidth(float _fWidth) {
        // Truncates the input first, so 10.7 is scaled as 10 and the result is always a whole
        // number.
        return getConvertedWidth((int)_fWidth);
    }

    public static int getConvertedHeight(int _iHeight) {
        return (int)(_iHeight * Screen.height / m_fStandardHeight);
    }

    public static float getConvertedHeight(float _fHeight) {
        return getConvertedHeight((int)_fHeight);
    }

    /// <summary>
    /// Width is d·w/√(w²+h²), and height follows from Pythagoras. A diagonal of 10 at 16:9 gives
    /// √(100·256/337) ≈ 8.72 and √(100 − 75.96) ≈ 4.90.
    /// </summary>
    public static Vector2 getDimensions(float _fDiagonalCentimeters, float fFormatW, float fFormatH) {
        Vector2 vDimensions = default(Vector2);
        vDimensions.x = Mathf.Sqrt(Mathf.Pow(_fDiagonalCentimeters, 2f) * Mathf.Pow(fFormatW, 2f) / (Mathf.Pow(fFormatW, 2f) + Mathf.Pow(fFormatH, 2f)));
        vDimensions.y = Mathf.Sqrt(Mathf.Pow(_fDiagonalCentimeters, 2f) - Mathf.Pow(vDimensions.x, 2f));
        return vDimensions;
    }

    /// <summary>
    /// Screen.width divided by the physical width gives pixels per centimetre, so this depends on
    /// initialize having set the diagonal.
    /// </summary>
    public static float centimetersToPixelsWidth(this float _fCm) {
        Vector2 vDimensions = getDimensions(m_fScreenDiagonalCentimeters, Screen.width, Screen.height);
        return _fCm * (Screen.width / vDimensions.x);
    }

    public static GameObject getImmediateChild(this GameObject go, string name) {
        // Find looks only at direct children unless the name holds a '/' path. The method returns
        // null when nothing matches.
        Transform t = go.transform.Find(name);
        if (t != null) {
            return t.gameObject;
        }
        return null;
    }

    /// <summary>
    /// Tests the direct children of each level by name before recursing into each child in sibling
    /// order, and returns the first match. The transform t itself is never compared.
    /// </summary>
    public static Transform getChild(this Transform t, string name) {
        Transform tFound = t.Find(name);
        if (tFound != null) {
            return tFound;
        }
        foreach (Transform tChild in t) {
            tFound = getChild(tChild, name);
            if (tFound != null) {
                return tFound;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first direct child, in sibling order, that has T. Neither t nor any grandchild
    /// is checked.
    /// </summary>
    public static T getComponentInImmediateChildren<T>(this Transform t) where T : Component {
        foreach (Transform tChild in t) {
            T oComponent = tChild.GetComponent<T>();
            if (oComponent != null) {
                return oComponent;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns null both when the child is missing and when it lacks T.
    /// </summary>
    public static T getComponentInImmediateChildren<T>(this GameObject go, string name) where T : Component {
        Transform t = go.transform.Find(name);
        if (t != null) {
            return t.GetComponent<T>();
        }
        return null;
    }

    /// <summary>
    /// Uses the first transform getChild finds by name. If that transform lacks T, the result is
    /// null even if another transform with the same name has one.
    /// </summary>
    public static T getComponentInChildren<T>(this GameObject go, string name) where T : Component {
        Transform t = getChild(go.transform, name);
        if (t != null) {
            return t.GetComponent<T>();
        }
        return null;
    }

    public static void setLayerAllHierarchy(this GameObject _go, int _iLayer) {
        // The true argument includes inactive objects, and the result includes the root object
        // itself.
        foreach (Transform t in _go.GetComponentsInChildren<Transform>(true)) {
            t.gameObject.layer = _iLayer;
        }
    }

    public static T getComponentInHierarchySmartly<T>(this GameObject _go) where T : Component {
        return getComponentInHierarchySmartly<T>(_go.transform);
    }

    /// <summary>
    /// Tries, in order, the object itself, then its active descendants, then the whole tree under
    /// its root. The last step can return a component from a sibling or ancestor branch.
    /// </summary>
    public static T getComponentInHierarchySmartly<T>(this Transform _t) where T : Component {
        T oComponent = _t.GetComponent<T>();
        if (oComponent != null) {
            return oComponent;
        }
        oComponent = _t.GetComponentInChildren<T>();
        if (oComponent != null) {
            return oComponent;
        }
        oComponent = getComponentInHierarchy<T>(_t);
        if (oComponent != null) {
            return oComponent;
        }
        return null;
    }

    public static T getComponentInHierarchy<T>(this GameObject _go) where T : Component {
        // GetComponentInChildren on the root includes the root itself, so the search covers the
        // whole tree.
        return _go.transform.root.gameObject.GetComponentInChildren<T>();
    }

    public static T getComponentInHierarchy<T>(this Transform _t) where T : Component {
        return _t.root.gameObject.GetComponentInChildren<T>();
    }

    /// <summary>
    /// Climbs from the parent upward and never checks the object itself, returning the nearest
    /// ancestor with T. It returns null for a root object or when no ancestor has T, and the inner
    /// parent check ends the walk at the root.
    /// </summary>
    public static T getComponentAscending<T>(this GameObject _go) where T : Component {
        Transform t = _go.transform;
        while (_go.transform.parent != null) {
            if (t.parent == null) {
                return null;
            }
            T oComponent = t.parent.GetComponent<T>();
            if (oComponent != null) {
                return oComponent;
            }
            t = t.parent;
        }
        return null;
    }

    /// <summary>
    /// Collects matches from the nearest parent up to the root, nearest first. It returns null
    /// instead of an empty array when nothing is found or the object has no parent.
    /// </summary>
    public static T[] getAllComponentsAscending<T>(this GameObject _go) where T : Component {
        Transform t = _go.transform;
        List<T> aoFound = new List<T>();
        while (_go.transform.parent != null) {
            if (t.parent == null) {
                if (aoFound.Count > 0) {
                    return aoFound.ToArray();
                }
                return null;
            }
            T oComponent = t.parent.GetComponent<T>();
            if (oComponent != null) {
                aoFound.Add(oComponent);
            }
            t = t.parent;
        }
        return null;
    }

    /// <summary>
    /// Enum values without a case leave the material unchanged. Yellow is slightly darkened at 0.9.
    /// </summary>
    public static void setColor(this Material material, eColor iColor) {
        switch (iColor) {
        case eColor.Green:
            setColor(material, new Color(0f, 1f, 0f, 1f));
            return;
        case eColor.Blue:
            setColor(material, new Color(0f, 0f, 1f, 1f));
            return;
        case eColor.Yellow:
            setColor(material, new Color(0.9f, 0.9f, 0f, 1f));
            return;
        case eColor.Red:
            setColor(material, new Color(1f, 0f, 0f, 1f));
            return;
        case eColor.White:
            setColor(material, new Color(1f, 1f, 1f, 1f));
            return;
        default:
            return;
        }
    }

    public static void setAlpha(this Material material, float _fAlpha) {
        // Shaders with _TintColor get their tint changed; all others get their main colour through
        // material.color.
        if (material.HasProperty("_TintColor")) {
            Color oTint = material.GetColor("_TintColor");
            oTint.a = _fAlpha;
            material.SetColor("_TintColor", oTint);
            return;
        }
        Color oColor = material.color;
        oColor.a = _fAlpha;
        material.color = oColor;
    }

    /// <summary>
    /// Overwrites all four channels, so the alpha of _oColor also replaces the current alpha.
    /// </summary>
    public static void setColor(this Material material, Color _oColor) {
        if (material.HasProperty("_TintColor")) {
            Color oTint = material.GetColor("_TintColor");
            oTint.r = _oColor.r;
            oTint.g = _oColor.g;
            oTint.b = _oColor.b;
            oTint.a = _oColor.a;
            material.SetColor("_TintColor", oTint);
            return;
        }
        Color oColor = material.color;
        oColor.r = _oColor.r;
        oColor.g = _oColor.g;
        oColor.b = _oColor.b;
        oColor.a = _oColor.a;
        material.color = oColor;
    }

    public static void setMaterial(this GameObject go, Material m_oMaterial, int iIndex = 0) {
        Renderer oRenderer = go.GetComponent<Renderer>();
        if (oRenderer != null) {
            // Index 0 goes through the single-material property. Other slots need the array
            // fetched, changed and assigned back, because Renderer.materials returns a copy. An
            // index past the array end throws.
            if (iIndex == 0) {
                oRenderer.material = m_oMaterial;
            } else {
                Material[] aoMaterials = oRenderer.materials;
                aoMaterials[iIndex] = m_oMaterial;
                oRenderer.materials = aoMaterials;
            }
        }
    }

    public static bool approximately(float a, float b, float tolerance) {
        // The comparison is strict, so a difference exactly equal to the tolerance counts as not
        // equal.
        return Mathf.Abs(a - b) < tolerance;
    }

    public static bool approximately(this float a, float b) {
        return approximately(a, b, 0.02f);
    }

    public static void setDirection(this Transform _oTransform, Vector3 vDirection, Vector3 _vUp) {
        // Looks at a point one direction-length ahead, so only the direction matters, not its
        // length.
        _oTransform.LookAt(_oTransform.position + vDirection, _vUp);
    }

    public static void setDirection(this Transform _oTransform, Vector3 vDirection) {
        setDirection(_oTransform, vDirection, Vector3.up);
    }

    public static void setActiveAll(this GameObject _oGO, bool _b) {
        // Covers the root and inactive descendants; deactivating the root also hides everything
        // below it.
        Transform[] aoTransforms = _oGO.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < aoTransforms.Length; i++) {
            aoTransforms[i].gameObject.SetActive(_b);
        }
    }

    /// <summary>
    /// Position and rotation are copied in world space but scale as localScale. By default only
    /// position and rotation are copied.
    /// </summary>
    public static void copyDataTo(this Transform _oFrom, ref Transform _oTo, bool _bPosition = true, bool _bRotation = true, bool _bScale = false) {
        if (_bPosition) {
            _oTo.position = _oFrom.position;
        }
        if (_bRotation) {
            _oTo.rotation = _oFrom.rotation;
        }
        if (_bScale) {
            _oTo.localScale = _oFrom.localScale;
        }
    }

    /// <summary>
    /// Counts renderers on inactive objects too, so an inactive object with an enabled renderer
    /// reports true. Camera view is not considered.
    /// </summary>
    public static bool isVisible(this GameObject _oGO) {
        Renderer[] aoRenderers = _oGO.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < aoRenderers.Length; i++) {
            if (aoRenderers[i].enabled) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Changes Renderer.enabled rather than active state, so scripts and colliders keep running.
    /// </summary>
    public static void makeVisible(this GameObject _oGO, bool _bVisible) {
        Renderer[] aoRenderers = _oGO.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < aoRenderers.Length; i++) {
            aoRenderers[i].enabled = _bVisible;
        }
    }

    public static void makeVisible(this Component _oGO, bool _bVisible) {
        Renderer[] aoRenderers = _oGO.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < aoRenderers.Length; i++) {
            aoRenderers[i].enabled = _bVisible;
        }
    }

    public static void attachTo(this Transform _tAttachable, Transform _tTarget, bool _bResetPosition = true, bool _bResetRotation = true) {
        // Assigning parent keeps the world pose; the resets that follow snap the object onto the
        // target's origin and axes.
        _tAttachable.parent = _tTarget;
        if (_bResetPosition) {
            _tAttachable.localPosition = Vector3.zero;
        }
        if (_bResetRotation) {
            _tAttachable.localRotation = Quaternion.identity;
        }
    }

    public static void clearKeys(this AnimationCurve _oCurve) {
        // The count is read once before the loop because the key array shrinks with each
        // RemoveKey(0).
        for (int iCount = _oCurve.keys.Length, i = 0; i < iCount; i++) {
            _oCurve.RemoveKey(0);
        }
    }

    /// <summary>
    /// Keyframe is a struct, so changing time after the first AddKey and adding again stores a
    /// second key, giving a flat curve at 0 over 0..1.
    /// </summary>
    public static AnimationCurve getCurveZero() {
        AnimationCurve oCurve = new AnimationCurve();
        Keyframe oKey = new Keyframe(0f, 0f);
        oCurve.AddKey(oKey);
        oKey.time = 1f;
        oCurve.AddKey(oKey);
        return oCurve;
    }

    public static AnimationCurve getCurveOne() {
        AnimationCurve oCurve = new AnimationCurve();
        Keyframe oKey = new Keyframe(0f, 1f);
        oCurve.AddKey(oKey);
        oKey.time = 1f;
        oCurve.AddKey(oKey);
        return oCurve;
    }

    public static bool isNullOrEmpty(this string _s) {
        return string.IsNullOrEmpty(_s);
    }

    public static bool isNullOrEmpty(this Array _a) {
        return _a == null || _a.Length == 0;
    }

    public static Mesh getQuad(Vector2 _vSize) {
        // Halving centers the quad on the origin: size (2,1) puts the corners at ±1, ±0.5.
        // Vertices run top-right, bottom-right, top-left, bottom-left, and the UVs follow the same
        // order.
        _vSize *= 0.5f;
        Mesh oMesh = new Mesh();
        oMesh.name = "proceduralQuad";
        Vector3[] avVertices = new Vector3[] {
            new Vector3(_vSize.x, _vSize.y, 0f),
            new Vector3(_vSize.x, -_vSize.y, 0f),
            new Vector3(-_vSize.x, _vSize.y, 0f),
            new Vector3(-_vSize.x, -_vSize.y, 0f)
        };
        Vector2[] avUV = new Vector2[] {
            new Vector2(1f, 1f),
            new Vector2(1f, 0f),
            new Vector2(0f, 1f),
            new Vector2(0f, 0f)
        };
        int[] aiTriangles = new int[] { 0, 1, 2, 2, 1, 3 };
        Vector3[] avNormals = new Vector3[] {
            new Vector3(0f, 0f, 1f),
            new Vector3(0f, 0f, 1f),
            new Vector3(0f, 0f, 1f),
            new Vector3(0f, 0f, 1f)
        };
        oMesh.vertices = avVertices;
        oMesh.uv = avUV;
        oMesh.triangles = aiTriangles;
        oMesh.normals = avNormals;
        return oMesh;
    }

    /// <summary>
    /// Depth-limited walk: a level count of 1 adds only direct children, 2 adds grandchildren as
    /// well, and 0 or less adds nothing. Each child is added before its own descendants, then the
    /// next sibling follows.
    /// </summary>
    private static void addComponentsInChildrenToList<T>(this Transform _t, ref System.Collections.Generic.List<T> _aoT, int _iLevels) where T : Component {
        if (_iLevels <= 0) {
            return;
        }
        foreach (Transform tChild in _t) {
            if (tChild.GetComponent<T>() != null) {
                _aoT.Add(tChild.GetComponent<T>());
            }
            addComponentsInChildrenToList<T>(tChild, ref _aoT, _iLevels - 1);
        }
    }

    /// <summary>
    /// Returns an empty array, not null, when nothing is found.
    /// </summary>
    public static T[] getComponentsInChildren<T>(this Transform _t, int _iLevels) where T : Component {
        List<T> aoFound = new List<T>();
        addComponentsInChildrenToList<T>(_t, ref aoFound, _iLevels);
        return aoFound.ToArray();
    }

    public static T getComponentInChildren<T>(this Transform _t, string _sName) where T : Component {
        // Active objects only, including _t itself, in hierarchy order. The first transform with a
        // matching name decides the result even if it lacks T.
        Transform[] aoTransforms = _t.GetComponentsInChildren<Transform>();
        foreach (Transform t in aoTransforms) {
            if (t.name == _sName) {
                return t.GetComponent<T>();
            }
        }
        return null;
    }

    public static void drawFrustumGizmo(Transform _oTransform, float _fFov, float _fAspect, float _fFar = 50f, float _fNear = 0.3f) {
        // Gizmos.matrix is swapped so the frustum is drawn at the transform's position and
        // rotation with unit scale, then the previous matrix is restored for later gizmo calls.
        Matrix4x4 oPreviousMatrix = Gizmos.matrix;
        Gizmos.matrix = Matrix4x4.TRS(_oTransform.position, _oTransform.rotation, Vector3.one);
        Gizmos.DrawFrustum(Vector3.zero, _fFov, _fFar, _fNear, _fAspect);
        Gizmos.matrix = oPreviousMatrix;
    }

    /// <summary>
    /// The rect is in screen pixels, and z = 1 places each corner one unit in front of
    /// CameraManager's camera. After the four edges, a vertical line is drawn up from the world
    /// origin.
    /// </summary>
    public static void draw2DRectangleGizmo(this Rect _oRect, Color _oColor) {
        Camera oCamera = CameraManager.Instance.m_oCamera;
        Gizmos.color = _oColor;
        Vector3 vFrom = new Vector3(_oRect.x, _oRect.y, 1f);
        Vector3 vTo = new Vector3(_oRect.x + _oRect.width, _oRect.y, 1f);
        vFrom = oCamera.ScreenToWorldPoint(vFrom);
        vTo = oCamera.ScreenToWorldPoint(vTo);
        Gizmos.DrawLine(vFrom, vTo);
        vFrom = new Vector3(_oRect.x, _oRect.y, 1f);
        vTo = new Vector3(_oRect.x, _oRect.y + _oRect.height, 1f);
        Gizmos.DrawLine(oCamera.ScreenToWorldPoint(vFrom), oCamera.ScreenToWorldPoint(vTo));
        vFrom = new Vector3(_oRect.x, _oRect.y + _oRect.height, 1f);
        vTo = new Vector3(_oRect.x + _oRect.width, _oRect.y + _oRect.height, 1f);
        Gizmos.DrawLine(oCamera.ScreenToWorldPoint(vFrom), oCamera.ScreenToWorldPoint(vTo));
        vFrom = new Vector3(_oRect.x + _oRect.width, _oRect.y, 1f);
        vTo = new Vector3(_oRect.x + _oRect.width, _oRect.y + _oRect.height, 1f);
        Gizmos.DrawLine(oCamera.ScreenToWorldPoint(vFrom), oCamera.ScreenToWorldPoint(vTo));
        Gizmos.DrawLine(Vector3.zero, new Vector3(0f, 100000f, 0f));
    }

    /// <summary>
    /// Blends each component linearly: 0.5 between (0,0,0) and (2,4,0) gives (1,2,0). Values
    /// outside 0..1 extrapolate, so 2 gives (4,8,0).
    /// </summary>
    public static Vector3 slerpUnclamped(Vector3 _vFrom, Vector3 _vTo, float _fValue) {
        float fInverse = 1f - _fValue;
        return new Vector3(fInverse * _vFrom.x + _fValue * _vTo.x, fInverse * _vFrom.y + _fValue * _vTo.y, fInverse * _vFrom.z + _fValue * _vTo.z);
    }

    public static Vector3 addRelative(this Transform _oTransform, Vector3 _vAdd) {
        // TransformDirection applies rotation but not scale, so the offset is in the transform's
        // local axes at world length.
        _vAdd = _oTransform.TransformDirection(_vAdd);
        return _oTransform.position + _vAdd;
    }

    public static bool isBetween(this float _f, float _fA, float _fB) {
        // Both ends are inclusive, and the result is always false when _fA > _fB.
        return _f >= _fA && _f <= _fB;
    }

    public static Vector3 interpolate(this AnimationCurve _oCurve, Vector3 _vA, Vector3 _vB, float _fProgress) {
        // The curve remaps progress before the linear blend; curve values outside 0..1 overshoot
        // past _vA or _vB.
        _fProgress = _oCurve.Evaluate(_fProgress);
        return _vA * (1f - _fProgress) + _vB * _fProgress;
    }

    /// <summary>
    /// Starts a new word before each uppercase letter and each run of digits. "PlayerHealth2Max"
    /// becomes "Player Health 2 Max", "ID" becomes "I D", and an empty string returns empty.
    /// </summary>
    public static string separateWords(this string _s, bool _bFirstMayus, bool _bWordMayus) {
        char[] acChars = _s.ToCharArray();
        int iStart = 0;
        string sResult = string.Empty;
        bool bInNumber = false;
        if (acChars.Length > 0) {
            bInNumber = char.IsNumber(acChars[0]);
        }
        for (int i = 1; i < acChars.Length; i++) {
            if (bInNumber) {
                if (!char.IsNumber(acChars[i])) {
                    sResult = sResult + _s.Substring(iStart, i - iStart) + " ";
                    iStart = i;
                    bInNumber = char.IsNumber(acChars[i]);
                }
            } else if (char.IsUpper(acChars[i]) || char.IsNumber(acChars[i])) {
                sResult = sResult + _s.Substring(iStart, i - iStart) + " ";
                iStart = i;
                bInNumber = char.IsNumber(acChars[i]);
            }
        }
        sResult += _s.Substring(iStart, acChars.Length - iStart);
        return sResult;
    }

    public static Vector3 multiply(this Vector3 _a, Vector3 _b) {
        return new Vector3(_a.x * _b.x, _a.y * _b.y, _a.z * _b.z);
    }

    /// <summary>
    /// Inside means viewport x and y in 0..1 inclusive with z &gt; 0, in front of the camera.
    /// Occlusion is not checked.
    /// </summary>
    public static bool isPointVisible(this Camera _oCamera, Vector3 _vPoint) {
        _vPoint = _oCamera.WorldToViewportPoint(_vPoint);
        return _vPoint.z > 0f && _vPoint.x >= 0f && _vPoint.x <= 1f && _vPoint.y >= 0f && _vPoint.y <= 1f;
    }

    public static GameObject findChild(this GameObject _o, string _sName) {
        // A missing child makes .gameObject throw instead of returning null as getImmediateChild
        // does.
        return _o.transform.FindChild(_sName).gameObject;
    }

    /// <summary>
    /// Linear remap without clamping. Mapping 5 from 0..10 to 100..200 gives 150, and to 200..100
    /// also gives 150 through the second branch (100 + 100 − 50). Equal fromA and fromB divide by
    /// zero.
    /// </summary>
    public static float map(this float _f, float fromA, float fromB, float toA, float toB) {
        _f -= fromA;
        if (toB > toA) {
            return toA + _f / (fromB - fromA) * (toB - toA);
        }
        float fRange = toA - toB;
        return toB + fRange - _f / (fromB - fromA) * fRange;
    }

    /// <summary>
    /// Only active Animators under objects carrying the tag are changed.
    /// </summary>
    public static void setAllAnimatorsSpeed(string _sTag, float _fSpeed) {
        GameObject[] aoObjects = GameObject.FindGameObjectsWithTag(_sTag);
        for (int i = 0; i < aoObjects.Length; i++) {
            Animator[] aoAnimators = aoObjects[i].GetComponentsInChildren<Animator>();
            for (int j = 0; j < aoAnimators.Length; j++) {
                aoAnimators[j].speed = _fSpeed;
            }
        }
    }

    /// <summary>
    /// 3725.5 with "0.0" gives "1h:2m:5.5s". The minute part is left out when the remainder is
    /// under 60, so 3605 gives "1h:5.0s".
    /// </summary>
    public static string toChronoFormat(this float _fTime, string _sDecimalFormat, string _sSeparator = ":") {
        string sResult = string.Empty;
        if (_fTime >= 3600f) {
            int iHours = (int)(_fTime / 3600f);
            sResult = sResult + iHours.ToString() + "h" + _sSeparator;
            _fTime %= 3600f;
        }
        if (_fTime >= 60f) {
            int iMinutes = (int)(_fTime / 60f);
            sResult = sResult + iMinutes.ToString() + "m" + _sSeparator;
            _fTime %= 60f;
        }
        sResult = sResult + _fTime.ToString(_sDecimalFormat) + "s";
        return sResult;
    }

    public static Vector2 getEditorGameViewPixels() {
        // Reflects into the editor assembly; outside the editor the type lookup yields null and
        // the next call fails.
        Type oGameViewType = Type.GetType("UnityEditor.GameView,UnityEditor");
        MethodInfo oMethod = oGameViewType.GetMethod("GetSizeOfMainGameView", BindingFlags.NonPublic | BindingFlags.Static);
        object oResult = oMethod.Invoke(null, null);
        return (Vector2)oResult;
    }

    public static Vector3 randomVector(Vector3 _v1, Vector3 _v2) {
        // Each axis is drawn separately with the float Random.Range.
        return new Vector3(UnityEngine.Random.Range(_v1.x, _v2.x), UnityEngine.Random.Range(_v1.y, _v2.y), UnityEngine.Random.Range(_v1.z, _v2.z));
    }

    public static bool raycastMousePosition(this Camera _oCamera, out RaycastHit _oHit, int _iLayer) {
        Ray oRay = _oCamera.ScreenPointToRay(Input.mousePosition);
        // _iLayer is passed as a layer mask, so it needs bit form (1 << layer). The ray reaches
        // 100 units.
        return Physics.Raycast(oRay, out _oHit, 100f, _iLayer);
    }

    /// <summary>
    /// Sizes are scaled to the real screen and used as scale. y counts down from the top of the
    /// reference height: y = 0.25 puts the element at bottomLeft.y + 1080 − 270 = +810.
    /// </summary>
    public static void drawUnitElementTo2DCamera(this Transform _oElement, float x, float y, float _fSizeX, float _fSizeY) {
        _fSizeX = getConvertedWidth(_fSizeX);
        _fSizeY = getConvertedHeight(_fSizeY);
        _oElement.localScale = new Vector3(_fSizeX, _fSizeY, 1f);
        Vector3 vBottomLeft = CameraManager.Instance.m_vBottomLeft2DCameraPosition;
        float fWidth = CameraManager.Instance.m_oCamera2D.aspect * m_fStandardHeight;
        _oElement.position = new Vector3(vBottomLeft.x + fWidth * x, vBottomLeft.y + m_fStandardHeight - m_fStandardHeight * y, 0f);
    }

    public static GameObject getTouchedObject(TouchPhase _iPhase = TouchPhase.Ended) {
        // Casts only when a touch in the given phase exists, up to 1000 units against the UI layer
        // mask.
        if (MyInputManager.hasTouch(_iPhase)) {
            Vector2 vTouch = MyInputManager.m_vTouchPosition;
            Ray oRay = CameraManager.Instance.m_oCamera.ScreenPointToRay(vTouch);
            RaycastHit oHit;
            if (Physics.Raycast(oRay, out oHit, 1000f, LayerManager.UIlayer)) {
                return oHit.collider.gameObject;
            }
        }
        return null;
    }

    public static bool raycastTouch(out RaycastHit _oInfo, TouchPhase _iPhase = TouchPhase.Ended) {
        if (MyInputManager.hasTouch(_iPhase)) {
            Vector2 vTouch = MyInputManager.m_vTouchPosition;
            Ray oRay = CameraManager.Instance.m_oCamera.ScreenPointToRay(vTouch);
            return Physics.Raycast(oRay, out _oInfo, 1000f, LayerManager.UIlayer);
        }
        // An out parameter needs a value on every path, so a default hit is returned along with
        // false.
        _oInfo = new RaycastHit();
        return false;
    }
}
