/*
 * Drives the main menu: level select per world, achievements, options and the collectibles screen.
 * Awake keeps either the Start or the Continue button, and Start builds every level button's
 * material, stars and lock state while counting stats that feed the completion percentage. update
 * runs the menu director each frame and branches on the name of its selected element. It compares
 * that name with the one from the previous frame to notice when options or chameleonMode is
 * entered or left. The play methods set flags on GlobalData and load a level through SceneManager.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StateMainMenu : GameState {

    [SerializeField] public GUIElement m_oMenuDirector;
    [SerializeField] public GUIElement m_oCollectible;
    [SerializeField] public GUIElement m_oMiniCollectible;
    [SerializeField] public GUIElement m_oTimeBeat;
    [SerializeField] public Vector3 m_vStarPosition1;
    [SerializeField] public Vector3 m_vStarPosition2;
    [SerializeField] public Vector3 m_vStarPosition3;
    [SerializeField] public Vector3 m_vStarPosition4;
    [SerializeField] public Vector3 m_vStarPosition5;
    [SerializeField] public GUIElement m_oMain;
    [SerializeField] public GUIElement m_oMainStart;
    [SerializeField] public GUIElement m_oMainContinue;
    [SerializeField] public GUIElementCinematic m_oCinematic0;
    [SerializeField] public TextMesh m_oPercentage;
    [SerializeField] public UnityEngine.Material m_oLevelNormal;
    [SerializeField] public UnityEngine.Material m_oLevelCompleted;
    [SerializeField] public UnityEngine.Material m_oLevelLaurel;
    [SerializeField] public TextMesh m_oStats1;
    [SerializeField] public TextMesh m_oStats2;
    [SerializeField] public TextMesh m_oAchievementDescription;
    [SerializeField] public GUITable m_oAchievementTable;
    [SerializeField] public GUIOptionSlider m_oMusicVolume;
    [SerializeField] public GUIOptionSlider m_oSoundVolume;
    [SerializeField] public GUIOptionYesNo m_oFullScreen;
    [SerializeField] public GUIOptionList m_oResolution;
    [SerializeField] public GUIOptionList m_oQuality;
    [SerializeField] public TextMesh[] m_aoUnlockTextMeshes = new TextMesh[5];
    [SerializeField] public float m_FxPeriod = 0.5f;
    private float m_fFxTimer;
    [SerializeField] public GUIOptionYesNo m_oFSOption;
    [SerializeField] public TextMesh m_oFStext1;
    [SerializeField] public TextMesh m_oFStext2;
    [SerializeField] public TextMesh m_oFStext3;
    [SerializeField] public MeshRenderer m_oFSCircle;
    [SerializeField] public GUIElement m_oRESOption;
    [SerializeField] public MeshRenderer m_oRESArrow1;
    [SerializeField] public MeshRenderer m_oRESArrow2;
    [SerializeField] public TextMesh m_oREStext1;
    [SerializeField] public TextMesh m_oREStext2;
    [SerializeField] public GameObject m_oRESApply;
    [SerializeField] public MeshRenderer m_oCompleteTexture;
    [SerializeField] public MeshRenderer m_oFullCompleteTexture;
    [SerializeField] public AnimationCurve m_oFadeOutCurve;
    [SerializeField] public CollectiblesMenu m_oCollectiblesMenu;

    /// <summary>
    /// One-based world number chosen in Start, from 1 to 5; it is used to find the "world"+N object
    /// and to decide which levels are locked.
    /// </summary>
    private int m_iWorldToSelect;
    /// <summary>
    /// Set by initializeLockedLevels; m_b11Locked also decides in Start whether the last level of
    /// each world shows its "levels to unlock" message.
    /// </summary>
    private bool m_b6Locked;
    private bool m_b11Locked;

    /// <summary>
    /// Name of the director's selected element at the end of the previous update, used to detect
    /// when a submenu is entered or left.
    /// </summary>
    private string m_sPreviousMenu = string.Empty;

    //Statistics
    private int m_iLevelsCompleted;
    /// <summary>
    /// Along with m_iLevelsCompleted, these counters are filled by Start's level loop, and the
    /// achievement count by initializeAchievements. Nothing resets them, so each run adds to them.
    /// </summary>
    private int m_iTimeCompleted;
    private int m_iFliesCompleted;
    private int m_iLadybugsCompleted;
    private int m_iAchievementsCompleted;
    private int m_iPercentage;

    [SerializeField] public GUIElement m_oOptionsElement;
    [SerializeField] public GUIElement m_oMainMenuElement;

    public int iLol;

    private StateMainMenu() {
    }

    private static StateMainMenu instance = null;
    /// <summary>
    /// Finds the object named StateMainMenu on first use and caches its component.
    /// </summary>
    public static StateMainMenu Instance {
        get {
            if (instance == null) {
                GameObject gameMaster = GameObject.Find("StateMainMenu");
                instance = gameMaster.GetComponent<StateMainMenu>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Creates one table cell per achievement, selects cell (0,0) and colours each cell by its
    /// completed state. It then computes the percentage, so it must run after Start's loop has
    /// counted levels, times, flies and ladybugs.
    /// </summary>
    private void initializeAchievements() {
        List<AchievementData> l_aoAchievements = AchievementManager.Instance.m_aoValues;

        m_oAchievementTable.generateAllElements(l_aoAchievements.Count);
        GUIElement l_oFirstElement = m_oAchievementTable.getGUIElement(0, 0);
        GUIElement l_oGUIElement = m_oAchievementTable.gameObject.GetComponent<GUIElement>();
        l_oGUIElement.m_oSelectedElement = l_oFirstElement;
        List<GameObject> l_aoList = m_oAchievementTable.m_aoElements;

        // Cells are matched to achievements by position, so the table's element list must follow
        // the order of AchievementManager's list.
        for (int i = 0; i < l_aoAchievements.Count; ++i) {
            GUIElement l_oElement = l_aoList[i].GetComponent<GUIElement>();
            l_oElement.setMaterial(l_aoAchievements[i].material);
            if (l_aoAchievements[i].completed) {
                l_oElement.setColor(GlobalData.Instance.m_oAchievedColor);
                m_iAchievementsCompleted++;
            }
            else {
                l_oElement.setColor(GlobalData.Instance.m_oNotAchievedColor);
            }
        }

        updatePercentageProgress(m_iLevelsCompleted, m_iTimeCompleted, m_iFliesCompleted, m_iLadybugsCompleted, m_iAchievementsCompleted);
        m_oFullCompleteTexture.enabled = false;
        m_oCompleteTexture.enabled = false;
        // Only one badge can show: the full-complete one at exactly 100 percent, otherwise the
        // other one when StatsHelper.isLevelCompleted(75) is true.
        if (m_iPercentage == 100) {
            m_oFullCompleteTexture.enabled = true;
        }
        else if (StatsHelper.isLevelCompleted(75)) {
            m_oCompleteTexture.enabled = true;
        }

        string l_sGeneralStat = string.Empty;
        string l_sSpecificStat = string.Empty;
        StatsHelper.getStats(ref l_sGeneralStat, ref l_sSpecificStat, m_iPercentage);
        m_oStats1.text = l_sGeneralStat;
        m_oStats2.text = l_sSpecificStat;
    }

    /// <summary>
    /// Locks the higher levels of the selected world based on the flies completed in it (zero-based
    /// index m_iWorldToSelect - 1). Fewer than 2 hides ten level buttons starting at the world's
    /// sixth level and locks both groups. Fewer than 6 hides five buttons starting at its eleventh
    /// level and locks only that group. For world 1 the first case hides the objects named "6" to
    /// "15".
    /// </summary>
    private void initializeLockedLevels() {
        int l_iPreviousIndex = m_iWorldToSelect - 1;
        int l_iCompletedLevels = StatsHelper.completedFliesAtWorld(l_iPreviousIndex);

        if (l_iCompletedLevels < 2) {
            int l_iInitialLevel = 6 + ( l_iPreviousIndex * Scenes.m_iLevelsPerWorld );
            for (int i = 0; i < 10; ++i) {
                string l_sNumber = (i + l_iInitialLevel).ToString();
                GameObject l_oLevel = GameObject.Find(l_sNumber);
                l_oLevel.GetComponent<GUIElement>().m_bEnableSelection = false;
                l_oLevel.GetComponent<GUIElement>().m_bEnableEvents = false;
                UnityUtils.makeVisible(l_oLevel, false);
            }
            m_b11Locked = true;
            m_b6Locked = true;
        }
        else if( l_iCompletedLevels < 6) {
            int l_iInitialLevel = 11 + (l_iPreviousIndex * Scenes.m_iLevelsPerWorld);
            for (int i = 0; i < 5; ++i) {
                string l_sNumber = (i + l_iInitialLevel).ToString();
                GameObject l_oLevel = GameObject.Find(l_sNumber);
                l_oLevel.GetComponent<GUIElement>().m_bEnableSelection = false;
                l_oLevel.GetComponent<GUIElement>().m_bEnableEvents = false;
                UnityUtils.makeVisible(l_oLevel, false);
            }
            m_b11Locked = true;
        }

        GameObject l_oWorld = GameObject.Find("world" + m_iWorldToSelect.ToString());
        GameObject l_oLocked = UnityUtils.findChild(l_oWorld, "locked6");
        l_oLocked.SetActive(m_b6Locked);
        if (m_b6Locked) {
            TextMesh unlockText = UnityUtils.findChild(l_oLocked, "lockedText").GetComponent<TextMesh>();        
            // For example, with 1 fly completed the text reads "1 more level to UNLOCK".
            int l_iLevelsTo6 = (2 - l_iCompletedLevels);
            string message1 = l_iLevelsTo6 == 1 ? " more level to UNLOCK" : " more levels to UNLOCK";
            unlockText.text = l_iLevelsTo6.ToString() + message1;
        }
        l_oLocked = UnityUtils.findChild(l_oWorld, "locked11");
        l_oLocked.SetActive(m_b11Locked);
        if (m_b11Locked) {
            TextMesh unlockText = UnityUtils.findChild(l_oLocked, "lockedText").GetComponent<TextMesh>();
            // This also runs in the fewer-than-2 case; with 0 completed it reads "6 more levels to
            // UNLOCK".
            int l_iLevelsTo11 = (6 - l_iCompletedLevels);
            string message2 = l_iLevelsTo11 == 1 ? " more level to UNLOCK" : " more levels to UNLOCK";
            unlockText.text = l_iLevelsTo11.ToString() + message2;
        }
    }

    /// <summary>
    /// Does nothing unless the goal was accomplished. Otherwise it clones the icon at an offset
    /// relative to the level button and parents the clone to the button. It then moves the clone
    /// 0.01 units against its own forward axis, off the button's surface.
    /// </summary>
    private void putStarAt(Transform _oTransform, GUIElement _oIcon, Vector3 _vOffset, bool _bAccomplished) {
        if (!_bAccomplished) {
            return;
        }
        Vector3 l_vNewPoint = UnityUtils.addRelative(_oTransform, _vOffset);
        GUIElement l_oIcon = (GUIElement)Instantiate(_oIcon, l_vNewPoint, _oTransform.rotation);
        MeshRenderer l_oMesh = l_oIcon.GetComponent<MeshRenderer>();
        l_oIcon.transform.parent = _oTransform;
        l_oIcon.transform.position += l_oIcon.transform.forward * -0.01f;
    }

    //*****//
    //BEGIN MENU//
    //*****//
	void Awake () {
        // Orthographic sorting orders transparent objects by depth along the camera's view axis
        // rather than by distance to the camera position.
        CameraManager.Instance.m_oCamera.transparencySortMode = TransparencySortMode.Orthographic;
        // Continue replaces Start, and becomes the main element's selection, once world 0 has any
        // completed level. The unused button is destroyed immediately, so it is already gone when
        // Start runs.
        bool l_bAnyWorldWithCompletedLevels = StatsHelper.completedLevelsAtWorld(0) > 0;
        if( l_bAnyWorldWithCompletedLevels ) {
            m_oMain.m_oSelectedElement = m_oMainContinue;
            DestroyImmediate(m_oMainStart.gameObject);
        }
        else {
            DestroyImmediate(m_oMainContinue.gameObject);
        }
    }

    private void saveResolution(int _iSelected) {
        DataManager.Instance.savedData.m_iResolutionWidth = Screen.resolutions [_iSelected].width;
        DataManager.Instance.savedData.m_iResolutionHeight = Screen.resolutions [_iSelected].height;
    }

    /// <summary>
    /// Labels each entry of Screen.resolutions as width "x" height. Each entry within 49 pixels of
    /// the current screen size on both axes is passed to initialize, in index order; for example, a
    /// 1366x768 screen matches a 1360x768 entry.
    /// </summary>
    private void initializeOptions() {
        m_oResolution.m_asOptions = new string[Screen.resolutions.Length];
        for (int i = 0; i < Screen.resolutions.Length; ++i) {
            int l_iWidth = Screen.resolutions[i].width;
            int l_iHeight = Screen.resolutions[i].height;

            m_oResolution.m_asOptions [i] = l_iWidth + "x" + l_iHeight;
            if (Mathf.Abs(Screen.width - l_iWidth) < 50 && Mathf.Abs(Screen.height - l_iHeight) < 50) {
                m_oResolution.initialize(i);
            }
        }

        m_oFullScreen.initialize(Screen.fullScreen);
        m_oQuality.initialize(QualitySettings.GetQualityLevel());
    }

	void Start () {
        m_oCollectiblesMenu.initialize();
        LevelInfo[] l_aoInfos = DataManager.Instance.fixedData.m_aoLevelInfos;
        SaveDataLevel[] l_aoLevels = DataManager.Instance.savedData.m_aoSinglePlayerLevels;
        
        // A last completed world of 0 selects world 1, and 3 selects world 4; 5 stays at 5 because
        // there is no sixth world.
        int l_iLastCompletedWorld = StatsHelper.getLastCompletedWorldOneIndex();
        m_iWorldToSelect = (l_iLastCompletedWorld == 5) ? 5 : (l_iLastCompletedWorld + 1);
        // Must run before the loop below, which reads m_b11Locked.
        initializeLockedLevels();

        for (int i = 0; i < Scenes.m_iLevels; ++i) {
            // True for the first level of each world. The world index is zero-based, so i = 0
            // gives index 0 and the element "world1".
            if( ((i + 1) % Scenes.m_iLevelsPerWorld) == 1 ) {
                int l_iWorldIndex = (i + 1) / Scenes.m_iLevelsPerWorld;
                GUIElement l_oWorldGUIElement = UnityUtils.getComponentInChildren<GUIElement>(m_oMenuDirector.gameObject, "world" + (l_iWorldIndex + 1).ToString());

                //Don't allow to enter next world if NOT levelCompleted
                if (l_iWorldIndex < 4 && !l_aoLevels[i + 14].completed) {
                    GUIElement l_oNextWorldGUIElement = UnityUtils.getComponentInChildren<GUIElement>(m_oMenuDirector.gameObject, "world" + (l_iWorldIndex + 2).ToString());
                    l_oNextWorldGUIElement.m_bEnableSelection = false;
               
                    GUIElement l_oNextWorldarrow = UnityUtils.getComponentInChildren<GUIElement>(l_oWorldGUIElement.gameObject, "nextWorld");
                    l_oNextWorldarrow.gameObject.SetActive(false);

                }
            }

            string l_sNumber = (i + 1).ToString();
            GameObject l_oLevel = GameObject.Find(l_sNumber);
            TextMesh l_oTextMesh = UnityUtils.getComponentInChildren<TextMesh>(l_oLevel, "number");
            // Level labels have two digits: i = 8 gives "09" and i = 9 gives "10".
            if (i < 9) {
                l_oTextMesh.text = "0" + l_sNumber;
            } else {
                l_oTextMesh.text = l_sNumber;
            }

            {
                //Load button material
                GUIElement l_oGUIElement = l_oLevel.GetComponent<GUIElement>();
                // A completed level within its speed-run time gets the laurel material; completed
                // but slower gets the completed material; an uncompleted level gets the normal
                // one.
                if (l_aoLevels[i].completed) {
                    bool l_bTimeBeat = l_aoLevels[i].time <= l_aoInfos[i].m_fSpeedRunTime;
                    if (l_bTimeBeat) {
                        l_oGUIElement.setMaterial(m_oLevelLaurel);
                    }
                    else {
                        l_oGUIElement.setMaterial(m_oLevelCompleted);
                    }
                } else {
                    l_oGUIElement.setMaterial(m_oLevelNormal);
                }
            }

            //Load achievement stars
            if (l_aoLevels[i].completed) {
                // Star slots 1, 3 and 5 show the mini collectibles, beating m_fTimeToBeat and the
                // collectibles. Time stars and the time counter use m_fTimeToBeat, not the
                // speed-run time used for the material.
                this.putStarAt(l_oLevel.transform, m_oMiniCollectible, m_vStarPosition1, l_aoLevels[i].miniCollectibles);
                this.putStarAt(l_oLevel.transform, m_oTimeBeat, m_vStarPosition3, l_aoLevels[i].time <= l_aoInfos[i].m_fTimeToBeat);
                this.putStarAt(l_oLevel.transform, m_oCollectible, m_vStarPosition5, l_aoLevels[i].collectibles);

                {
                    //Update general stats
                    ++m_iLevelsCompleted;
                    if (l_aoLevels[i].time <= l_aoInfos[i].m_fTimeToBeat) {
                        ++m_iTimeCompleted;
                    }
                    if (l_aoLevels[i].miniCollectibles) {
                        ++m_iFliesCompleted;
                    }
                    if (l_aoLevels[i].collectibles) {
                        ++m_iLadybugsCompleted;
                    }
                }
            }

            // Runs for the last level of each world; l_iPreviousWorld is that level's own
            // zero-based world. The level stays closed until 12 levels of the world are done: with
            // 10 done it is disabled, its number is blanked and it shows "2 levels\nto unlock".
            // While m_b11Locked is set the message is cleared instead.
            if ((i+1) % Scenes.m_iLevelsPerWorld == 0) {
                int l_iPreviousWorld = ((i + 1) / Scenes.m_iLevelsPerWorld) - 1;
                int l_iLevelsCompleted = StatsHelper.completedLevelsAtWorld(l_iPreviousWorld);
                int l_iRemainingLevels = 12 - l_iLevelsCompleted;
                if (l_iRemainingLevels > 0 && !m_b11Locked) {
                    GUIElement l_oGUIElement = l_oLevel.GetComponent<GUIElement>();
                    l_oGUIElement.m_bEnableEvents = false;
                    l_oGUIElement.m_bEnableSelection = false;
                    l_oTextMesh.text = string.Empty;
                    TextMesh l_oText = UnityUtils.getComponentInChildren<TextMesh>(l_oLevel, "beatLevelsToUnlock");
                    if( l_iRemainingLevels == 1) {
                        l_oText.text = "1 level\nto unlock";
                    }
                    else {
                        l_oText.text = l_iRemainingLevels + " levels\nto unlock";
                    }
                }
                else {
                    TextMesh l_oText = UnityUtils.getComponentInChildren<TextMesh>(l_oLevel, "beatLevelsToUnlock");
                    l_oText.text = string.Empty;
                }
            }
        }

        // Must follow the loop because the percentage uses the counters it filled.
        initializeAchievements();
        initializeOptions();
        AudioManager.play("MenuMusic", 1.0f, true, "music", false);
        // After cinematic 0, selection moves to the element of the world chosen above.
        this.m_oCinematic0.m_oElementAfterCinematic = UnityUtils.getComponentInChildren<GUIElement>(m_oMenuDirector.gameObject, "world" + m_iWorldToSelect.ToString());

        updateFSandRESoptions();
    }

    private void updatePercentageProgress(int _iLevelsCompleted, int _iTimeCompleted, int _iFliesCompleted, int _iLadybugsCompleted, int _iAchievementsCompleted) {
        // Levels count twice and achievements three times; 465 points or more gives 100. For
        // example, 10 levels, 4 times, 3 flies, 2 ladybugs and 5 achievements give 44 points, 9.46
        // percent, truncated to 9.
        int l_iPercentage = _iLevelsCompleted * 2 + _iTimeCompleted + _iFliesCompleted + _iLadybugsCompleted + _iAchievementsCompleted * 3;
        float l_fFinalPercentage = 100.0f;
        if (l_iPercentage < 465) {
            l_fFinalPercentage = (((float)l_iPercentage) / 465.0f) * 100.0f;
        }
        m_iPercentage = (int)l_fFinalPercentage;
        m_oPercentage.text = m_iPercentage.ToString();
    }

    private void updateFSandRESoptions() {
        updateFSandRESoptions(Screen.width, Screen.height);
    }

    /// <summary>
    /// Resolution choice is usable only while the full-screen option is off. Full screen is offered
    /// only when the given size is within 49 pixels of the last entry in Screen.resolutions.
    /// </summary>
    private void updateFSandRESoptions(int _iWidth, int _iHeight) {
        enableResolutionsOption(!m_oFSOption.m_bYes);
        int l_iLength = Screen.resolutions.Length;
        if (Mathf.Abs(Screen.resolutions[l_iLength-1].width - _iWidth) < 50 && Mathf.Abs(Screen.resolutions[l_iLength-1].height - _iHeight) < 50) {
            enableFullScreenOption(true);
        }
        else {
            enableFullScreenOption(false);
        }
    }

    /// <summary>
    /// A disabled option is drawn white at 0.3 alpha and stops taking events and selection.
    /// </summary>
    private void enableFullScreenOption(bool _b) {
        Color l_oVisibleColor = _b ? Color.white : new Color(1,1,1,0.3f);
        m_oFStext1.color = l_oVisibleColor;
        m_oFStext2.color = l_oVisibleColor;
        m_oFStext3.color = l_oVisibleColor;
        m_oFSCircle.material.color = l_oVisibleColor;
        m_oFSOption.m_bEnableEvents = _b;
        m_oFSOption.m_bEnableSelection = _b;
    }

    /// <summary>
    /// Also hides the Apply button while the option is disabled.
    /// </summary>
    private void enableResolutionsOption(bool _b) {
        Color l_oVisibleColor = _b ? Color.white : new Color(1, 1, 1, 0.3f);
        m_oREStext1.color = l_oVisibleColor;
        m_oREStext2.color = l_oVisibleColor;
        m_oRESArrow1.material.color = l_oVisibleColor;
        m_oRESArrow2.material.color = l_oVisibleColor;
        m_oRESApply.SetActive(_b);
        m_oRESOption.m_bEnableEvents = _b;
        m_oRESOption.m_bEnableSelection = _b;
    }

    /// <summary>
    /// Applies whichever option widgets flagged a change and clears each flag. Values are copied
    /// into savedData but written to disk only by saveSettings.
    /// </summary>
    private void updateOptions() {
        // While the sound slider is focused, a menu sound plays every m_FxPeriod seconds as a
        // preview of the volume.
        if (m_oMenuDirector.m_oSelectedElement.m_oSelectedElement.name == "soundSlider") {
            m_fFxTimer += Time.deltaTime;
            if (m_fFxTimer >= m_FxPeriod) {
                m_fFxTimer = 0.0f;
                AudioManager.playMenuChange();
            }
        }

        GameObject l_oTouched = UnityUtils.getTouchedObject(TouchPhase.Ended);
        bool l_bTouchedApply = false;
        if (l_oTouched != null && l_oTouched.name == "buttonApplyRes") {
            l_bTouchedApply = true;
        }

        if (m_oMusicVolume.m_bChanged) {
            AudioManager.Instance.setVolume(m_oMusicVolume.m_fValue, "music");
            m_oMusicVolume.m_bChanged = false;
            DataManager.Instance.savedData.m_fMusicVolume = m_oMusicVolume.m_fValue;
        }
        if (m_oSoundVolume.m_bChanged) {
            AudioManager.Instance.setVolume(m_oSoundVolume.m_fValue, "sound");
            m_oSoundVolume.m_bChanged = false;
            DataManager.Instance.savedData.m_fSoundVolume = m_oSoundVolume.m_fValue;
        }
        // Toggles Screen.fullScreen instead of copying m_bYes. It resets the resolution list to
        // the applied entry, refreshes which options are enabled and keeps focus on the
        // full-screen widget.
        if (m_oFullScreen.m_bChanged) {
            m_oFullScreen.m_bChanged = false;
            DataManager.Instance.savedData.m_bFullScreen = m_oFullScreen.m_bYes;
            m_oResolution.initialize(m_oResolution.m_iRealSelected);
            updateFSandRESoptions();
            m_oMenuDirector.m_oSelectedElement.changeElement(m_oFullScreen);
            Screen.fullScreen = !Screen.fullScreen;
        }
        // A tap on the Apply button applies the highlighted entry just like a list change would.
        if (m_oResolution.m_bChanged || l_bTouchedApply) {
            m_oResolution.m_bChanged = false;
            m_oResolution.m_iRealSelected = m_oResolution.m_iSelected; 
            int l_iWidth = Screen.resolutions[m_oResolution.m_iSelected].width;
            int l_iHeight = Screen.resolutions[m_oResolution.m_iSelected].height;
            DataManager.Instance.savedData.m_iResolutionWidth = l_iWidth;
            DataManager.Instance.savedData.m_iResolutionHeight = l_iHeight;
            // Keeps the current full-screen mode. Unity switches resolution only after the frame
            // ends, so the new size is passed explicitly instead of reading Screen.width and
            // Screen.height.
            Screen.SetResolution(l_iWidth, l_iHeight, Screen.fullScreen);
            updateFSandRESoptions(l_iWidth, l_iHeight);
            m_oMenuDirector.m_oSelectedElement.changeElement(m_oResolution);
        }
        // The chosen quality level is applied at once and becomes the applied choice.
        if (m_oQuality.m_bChanged) {
            m_oQuality.m_bChanged = false;
            m_oQuality.m_iRealSelected = m_oQuality.m_iSelected;
            QualitySettings.SetQualityLevel(m_oQuality.m_iRealSelected);
            DataManager.Instance.savedData.m_iQualityLevel = m_oQuality.m_iRealSelected;
        }
    }

    /// <summary>
    /// Saved volumes are loaded into the sliders on the first update, and the current element is
    /// re-selected through the director.
    /// </summary>
    private bool m_bFirstFrame = true;
	override public void update () {
        if( m_bFirstFrame ) {
            m_oMusicVolume.setValue(DataManager.Instance.savedData.m_fMusicVolume);
            m_oSoundVolume.setValue(DataManager.Instance.savedData.m_fSoundVolume);
            m_oMenuDirector.changeElement(m_oMenuDirector.m_oSelectedElement);
            m_bFirstFrame = false;
        }
        m_oMenuDirector.update();

        if (m_oMenuDirector.m_oSelectedElement.name == "achievements") {
            // The index comes from the name of the highlighted achievement cell, three selection
            // levels down from the director.
            int l_iSelectedElementIndex = m_oAchievementTable.getElementIndex(m_oMenuDirector.m_oSelectedElement.m_oSelectedElement.m_oSelectedElement.name);
            AchievementData l_oAchievementData = AchievementManager.Instance.m_aoValues[l_iSelectedElementIndex];
            
            m_oAchievementDescription.text = l_oAchievementData.name + " - " + l_oAchievementData.description;
            
            if (Input.GetKeyDown(KeyCode.Escape)) {
                m_oMenuDirector.changeElement(m_oMainMenuElement);
                AudioManager.playMenuCancel();
            }
        }
        if (m_oMenuDirector.m_oSelectedElement.name == "options") {
            updateOptions();
            if (Input.GetKeyDown(KeyCode.Escape)) {
                m_oMenuDirector.changeElement(m_oMainMenuElement);
                AudioManager.playMenuCancel();
            }
        }
        // Leaving options by any route saves the settings exactly once, on the first frame after
        // leaving.
        if (m_sPreviousMenu.Equals("options") && !m_oMenuDirector.m_oSelectedElement.name.Equals("options")) {
            saveSettings();
        }

        // enterCollectiblesMenu runs only on the first frame of this screen. Escape goes back to
        // the options element, and leaving by another route also calls exitCollectiblesMenu.
        if (m_oMenuDirector.m_oSelectedElement.name == "chameleonMode") {
            if (m_sPreviousMenu != "chameleonMode") {
                //Enter chameleonMode for 1st time
                m_oCollectiblesMenu.enterCollectiblesMenu();
            }
            m_oCollectiblesMenu.update();
            if (Input.GetKeyDown(KeyCode.Escape)) {
                m_oMenuDirector.changeElement(m_oOptionsElement);
                AudioManager.playMenuCancel();
                m_oCollectiblesMenu.exitCollectiblesMenu();
            }
        }
        else if (m_sPreviousMenu.Equals("chameleonMode")) {
            m_oCollectiblesMenu.exitCollectiblesMenu();
        }

        // Touch and mouse handling is skipped on OUYA.
        if (!OuyaSDK.IsOUYA()) {
            if (m_oMenuDirector.m_oSelectedElement.name.StartsWith("world")) {
                if (Input.GetKeyDown(KeyCode.Escape)) {
                    m_oMenuDirector.changeElement(m_oMainMenuElement);
                    AudioManager.playMenuCancel();
                }

                GameObject l_oTouched = UnityUtils.getTouchedObject(TouchPhase.Ended);
                if (l_oTouched != null) {
                    GUIElement l_oIcon = l_oTouched.GetComponent<GUIElement>();
                    if (l_oIcon != null) {
                        string l_sNewElementTouched = l_oTouched.name;
                        int l_iLevel;
                        // Level buttons are named by their number, so a name that parses as an
                        // integer marks a level.
                        if (Int32.TryParse(l_sNewElementTouched, out l_iLevel)) {
                            //level
                            if (m_oMenuDirector.m_oSelectedElement.m_oSelectedElement == l_oIcon) {
                                TextMesh l_oText = UnityUtils.getComponentInChildren<TextMesh>(l_oTouched, "beatLevelsToUnlock");
                                if (l_oText == null || UnityUtils.isNullOrEmpty(l_oText.text)) {
                                    this.playLevelX(l_iLevel);
                                }
                            }
                            else if( l_oIcon.m_bEnableSelection == true ) {
                                m_oMenuDirector.m_oSelectedElement.changeElement(l_oIcon);
                            }
                        }
                    }
                }
            }
            else if (m_oMenuDirector.m_oSelectedElement.name.StartsWith("achievements")) {
                GameObject l_oTouched = UnityUtils.getTouchedObject(TouchPhase.Ended);
                // Only taps on children of the object named achievementsTable move the achievement
                // selection.
                if (l_oTouched != null && l_oTouched.transform.parent.name == "achievementsTable") {
                    GUIElement l_oIcon = l_oTouched.GetComponent<GUIElement>();
                    this.m_oMenuDirector.m_oSelectedElement.m_oSelectedElement.changeElement(l_oIcon);                    
                }
            }
        }

        m_sPreviousMenu = m_oMenuDirector.m_oSelectedElement.name;
    }

    /// <summary>
    /// Drops any resolution that was highlighted but not applied, stores the applied size and
    /// writes the saved data.
    /// </summary>
    public void saveSettings() {
        m_oResolution.m_iSelected = m_oResolution.m_iRealSelected;
        int l_iWidth = Screen.resolutions[m_oResolution.m_iSelected].width;
        int l_iHeight = Screen.resolutions[m_oResolution.m_iSelected].height;
        DataManager.Instance.savedData.m_iResolutionWidth = l_iWidth;
        DataManager.Instance.savedData.m_iResolutionHeight = l_iHeight;
        DataManager.Instance.save();
    }

    public void playLevelPad() {
        GlobalData.Instance.setPadControl();
        playLevel();
    }
    public void playLevelKeyMouse() {
        GlobalData.Instance.setMouseControl();
        playLevel();
    }
    /// <summary>
    /// Reads the level number from the name of the selected world's selected button; int.Parse
    /// throws if that name is not a number.
    /// </summary>
    private void playLevel() {
        GlobalData.Instance.m_bSpeedRunMode = false;
        int l_iLevel = int.Parse(this.m_oMenuDirector.m_oSelectedElement.m_oSelectedElement.name);
        SceneManager.Instance.loadLevel(Scenes.getBuildIndexLevel(l_iLevel), true, 1.0f, 1.0f, true);
    }

    /// <summary>
    /// Used by taps on a level, which always start with m_bStartPad set to false.
    /// </summary>
    public void playLevelX(int _iLevel) {
        //Exception for menu buttons.
        GlobalData.Instance.m_bStartPad = false;
        GlobalData.Instance.m_bSpeedRunMode = false;
        SceneManager.Instance.loadLevel(Scenes.getBuildIndexLevel(_iLevel), true, 1.0f, 1.0f, true);
    }

    public void playSpeedRunPad() {
        GlobalData.Instance.m_bStartPad = true;
        playSpeedRun();
    }
    public void playSpeedRunKeyMouse() {
        GlobalData.Instance.m_bStartPad = false;
        playSpeedRun();
    }
    /// <summary>
    /// Same as playLevel but with speed-run mode on; the pad flag is set by the two callers above.
    /// </summary>
    private void playSpeedRun() {
        GlobalData.Instance.m_bSpeedRunMode = true;
        int l_iLevel = int.Parse(this.m_oMenuDirector.m_oSelectedElement.m_oSelectedElement.name);
        SceneManager.Instance.loadLevel(Scenes.getBuildIndexLevel(l_iLevel), true, 1.0f, 1.0f, true);
    }

    public void exitGame() {
        Application.Quit();
    }

    /// <summary>
    /// Pushes the device configuration state onto StateManager.
    /// </summary>
    public void configDevice() {
        StateManager.Instance.addState(StateConfigDevice.Instance);
    }

	override public void onGUI () {
	}
}
