/*
 * Builds the logo, menu and credits scenes in code rather than loading them. Each public builder
 * first sets up the base systems, the state manager and its application state, then adds objects
 * and assigns them to that state's fields. The menu lays its pages out on a grid of PAGE units in
 * the xy plane, and each page carries its own camera ten units towards -z. Pages are wired
 * together with Common.onChange and Common.onCall events, so a page must exist before another
 * page's event can point at it. The helpers below the builders return what they make so callers
 * can store it on the state.
 */
using System;
using InControl;
using UnityEngine;

namespace SpyChameleonHost
{
// Scenes 0 (logo), 1 (menu) and 78 (credits). Menu pages sit apart in the xy plane, each with the GameCamera that frames it.
public static class MenuScenes
{
	/// <summary>
	/// Spacing between menu pages. Worlds sit at x = 40 + 20·w with their cinematics 20 above them,
	/// and achievements, options and chameleon mode sit at y = -20, -40 and -60.
	/// </summary>
	const float PAGE = 20f;

	// the GameCamera that frames a menu page
	static void page(GUIElement _oPage, string _sCamera)
	{
		// The camera is placed at the page's world position plus -10 on z, so it frames the page
		// whatever parent the page has.
		_oPage.m_oCamera = Common.camera<GameCamera>(_sCamera, _oPage.transform, _oPage.transform.position + new Vector3(0f, 0f, -10f));
	}

	public static void logo()
	{
		Common.baseSystems();
		Common.stateManager();
		StateLogo oLogo = Common.state<StateLogo>("StateLogo", eApplicationState.Logo, true);
		// CameraInitializer marks this camera as the scene's first GameCamera.
		Build.add<CameraInitializer>(Common.camera<GameCamera>("CameraLogo", null, new Vector3(0f, 0f, -10f)).gameObject);
		GameObject oLogoObject = Build.obj("logo");
		// The spy, letters and robot are built as children of the logo object, so they move with
		// it.
		oLogo.m_oLogoAnimation = Common.animation(oLogoObject, 2f, "start", "start1");
		oLogo.m_oSpyAnimation = Common.animation(Build.obj("spy", oLogoObject.transform), 3f, "Chameleon_CIN_LogoCOLORS1");
		oLogo.m_oLettersAnimation = Common.animation(Build.obj("letters", oLogoObject.transform), 1f, "start");
		oLogo.m_oRobotAnimator = Build.add<Animator>(Build.obj("robot", oLogoObject.transform));
	}

	public static void menu()
	{
		Common.baseSystems();
		Common.stateManager();
		StateMainMenu oMenu = Common.state<StateMainMenu>("StateMainMenu", eApplicationState.MainMenu, true);
		StateConfigDevice oConfig = Common.state<StateConfigDevice>("StateConfigDevice", eApplicationState.ConfigDevice);

		// icons the menu instantiates on completed levels, materials of the level buttons
		Engine.BeginAssets();
		oMenu.m_oMiniCollectible = Common.element("miniCollectible", null, Vector3.zero, null, false);
		oMenu.m_oTimeBeat = Common.element("timeBeat", null, Vector3.zero, null, false);
		oMenu.m_oCollectible = Common.element("collectible", null, Vector3.zero, null, false);
		GUIElement oAchievementPrefab = Common.element("achievement", null, Vector3.zero);
		Common.onDirection(oAchievementPrefab);
		Engine.EndAssets();
		// Each icon takes the material named after its own object and is drawn at 0.3 by 0.3.
		foreach (GUIElement oIcon in new[] { oMenu.m_oMiniCollectible, oMenu.m_oTimeBeat, oMenu.m_oCollectible }) {
			oIcon.m_oMaterial = Common.material(oIcon.name);
			oIcon.m_vSize = new Vector2(0.3f, 0.3f);
		}
		// The three star spots form a shallow arc, with the outer two 0.35 to either side and 0.1
		// lower than the middle one.
		oMenu.m_vStarPosition1 = new Vector3(-0.35f, 0.5f, 0f);
		oMenu.m_vStarPosition3 = new Vector3(0f, 0.6f, 0f);
		oMenu.m_vStarPosition5 = new Vector3(0.35f, 0.5f, 0f);
		oMenu.m_oLevelNormal = Common.material("levelNormal");
		oMenu.m_oLevelCompleted = Common.material("levelCompleted");
		oMenu.m_oLevelLaurel = Common.material("levelLaurel");

		// Every page below is parented to this director. The director's selected element, set to
		// the main page further down, is the page shown first.
		GUIElement oDirector = Common.group("menuDirector", null, Vector3.zero, false);
		oDirector.m_bDirector = true;
		oMenu.m_oMenuDirector = oDirector;
		Transform tDirector = oDirector.transform;

		// main page: start or continue, achievements, options, exit
		GUIElement oMain = Common.group("main", tDirector, Vector3.zero);
		// Only this camera gets a CameraInitializer, so the main page is where the menu starts.
		// Page cameras made through page() don't get one.
		oMain.m_oCamera = Common.camera<CameraMainMenu>("CameraMainMenu", oMain.transform, new Vector3(0f, 0f, -10f));
		Build.add<CameraInitializer>(oMain.m_oCamera.gameObject);
		oMenu.m_oMain = oMain;
		oMenu.m_oMainMenuElement = oMain;
		// Start and Continue share the spot at y 1.5. Below them the entries step down by one
		// unit, to -1.5 for Exit.
		oMenu.m_oMainStart = Common.element("start", oMain.transform, new Vector3(0f, 1.5f, 0f), "START");
		oMenu.m_oMainContinue = Common.element("continue", oMain.transform, new Vector3(0f, 1.5f, 0f), "CONTINUE");
		GUIElement oAchievementsButton = Common.element("achievementsButton", oMain.transform, new Vector3(0f, 0.5f, 0f), "ACHIEVEMENTS");
		GUIElement oOptionsButton = Common.element("optionsButton", oMain.transform, new Vector3(0f, -0.5f, 0f), "OPTIONS");
		GUIElement oExitButton = Common.element("exitButton", oMain.transform, new Vector3(0f, -1.5f, 0f), "EXIT");
		oMain.m_oSelectedElement = oMenu.m_oMainStart;
		oDirector.m_oSelectedElement = oMain;

		// intro cinematic, then the world to play
		GUIElementCinematic oIntro = cinematic("cinematic0", tDirector, new Vector3(PAGE, 0f, 0f), "The agency needs its best spy...");
		oMenu.m_oCinematic0 = oIntro;

		// five worlds of 15 levels
		GUIElement[] aoWorlds = new GUIElement[5];
		// All five worlds are built before any are linked, because the Next and Previous events of
		// world w need world w+1 and world w-1 to exist.
		for (int w = 0; w < 5; w++) {
			aoWorlds[w] = world(w, tDirector, oMenu);
		}
		for (int w = 0; w < 5; w++) {
			// The last world has no Next event. world() also creates no nextWorld arrow for index
			// 4, so the Find on this line would return null there and GetComponent would fail.
			if (w < 4) {
				Common.onChange(aoWorlds[w], eGUIEventActivator.Next, aoWorlds[w + 1]);
				Common.onChange(aoWorlds[w].transform.Find("nextWorld").GetComponent<GUIElement>(), eGUIEventActivator.Touched, aoWorlds[w + 1], eGUIEventType.ChangeSelectedParent);
			}
			if (w > 0) Common.onChange(aoWorlds[w], eGUIEventActivator.Previous, aoWorlds[w - 1]);
			back(aoWorlds[w], oMain);
			// The cinematic of world w sits straight above that world's page, at (40 + 20·w, 20).
			// When it ends it hands over to that world.
			cinematic("cinematic" + (w + 1), tDirector, new Vector3(2f * PAGE + w * PAGE, PAGE, 0f), "World " + (w + 1)).m_oElementAfterCinematic = aoWorlds[w];
		}
		oIntro.m_oElementAfterCinematic = aoWorlds[0];
		// Start and Continue both open the intro cinematic, which then leads to world 0.
		foreach (GUIElement oEntry in new[] { oMenu.m_oMainStart, oMenu.m_oMainContinue }) {
			Common.onChange(oEntry, eGUIEventActivator.Green, oIntro, eGUIEventType.ChangeSelectedParent, eGUIEventSound.Accept);
		}

		// achievements
		GUIElement oAchievements = Common.group("achievements", tDirector, new Vector3(0f, -PAGE, 0f));
		page(oAchievements, "achievementsCamera");
		GUIElement oTableElement = Common.group("achievementsTable", oAchievements.transform, new Vector3(-3f, 2.5f, 0f));
		oTableElement.m_fAutoChangeRadius = 2f;
		// Achievement cells are instances of the prefab made between BeginAssets and EndAssets,
		// laid out six to a row at 1.2-unit spacing.
		oMenu.m_oAchievementTable = Build.add<GUITable>(oTableElement.gameObject, o => { o.m_oElement = oAchievementPrefab.gameObject; o.m_iColumns = 6; o.m_vSpacing = new Vector2(1.2f, 1.2f); });
		oAchievements.m_oSelectedElement = oTableElement;
		oMenu.m_oAchievementDescription = text("achievementDescription", oAchievements.transform, new Vector3(0f, -3.3f, 0f));
		oMenu.m_oPercentage = text("percentage", oAchievements.transform, new Vector3(5f, 3f, 0f));
		oMenu.m_oStats1 = text("stats1", oAchievements.transform, new Vector3(4f, 2f, 0f));
		oMenu.m_oStats2 = text("stats2", oAchievements.transform, new Vector3(6f, 2f, 0f));
		// Both completion textures share one spot on the page.
		oMenu.m_oCompleteTexture = renderer("completeTexture", oAchievements.transform, new Vector3(5f, -2f, 0f));
		oMenu.m_oFullCompleteTexture = renderer("fullCompleteTexture", oAchievements.transform, new Vector3(5f, -2f, 0f));
		Common.onChange(oAchievementsButton, eGUIEventActivator.Green, oAchievements, eGUIEventType.ChangeSelectedParent, eGUIEventSound.Accept);
		back(oAchievements, oMain);

		// options: music, sound, full screen, resolution (+ apply), quality, chameleon mode, gamepad set-up, back
		GUIElement oOptions = Common.group("options", tDirector, new Vector3(0f, -2f * PAGE, 0f));
		page(oOptions, "optionsCamera");
		oMenu.m_oOptionsElement = oOptions;
		Transform tOptions = oOptions.transform;
		// Each option or entry takes the current fY and then lowers it by 0.8. Music sits at 3,
		// sound at 2.2, full screen at 1.4 and resolution at 0.6, after which fY is -0.2.
		float fY = 3f;
		oMenu.m_oMusicVolume = option<GUIOptionSlider>("musicSlider", tOptions, ref fY);
		oMenu.m_oSoundVolume = option<GUIOptionSlider>("soundSlider", tOptions, ref fY);
		oMenu.m_oFullScreen = option<GUIOptionYesNo>("fullScreen", tOptions, ref fY);
		oMenu.m_oFSOption = oMenu.m_oFullScreen;
		oMenu.m_oFStext1 = text("fsText1", oMenu.m_oFullScreen.transform, new Vector3(-3f, 0f, 0f), "FULL SCREEN");
		oMenu.m_oFStext2 = text("fsText2", oMenu.m_oFullScreen.transform, new Vector3(2f, 0.3f, 0f), "only at the");
		oMenu.m_oFStext3 = text("fsText3", oMenu.m_oFullScreen.transform, new Vector3(2f, -0.3f, 0f), "native resolution");
		oMenu.m_oFSCircle = renderer("fsCircle", oMenu.m_oFullScreen.transform, new Vector3(2.5f, 0f, 0f));
		GUIOptionList oResolution = option<GUIOptionList>("resolution", tOptions, ref fY);
		oMenu.m_oResolution = oResolution;
		oMenu.m_oRESOption = oResolution;
		oMenu.m_oREStext1 = text("resText1", oResolution.transform, new Vector3(-3f, 0f, 0f), "RESOLUTION");
		oMenu.m_oREStext2 = text("resText2", oResolution.transform, new Vector3(0f, -0.4f, 0f), "RETURN to apply");
		GUIElement oApplyHint = Common.element("applyHint", oResolution.transform, new Vector3(-1.5f, -0.4f, 0f), null, false);
		Build.add<ButtonHelper>(oApplyHint.gameObject, o => { o.m_iButton = eButtonHelper.Green; o.m_iKey = eKeyHelper.Return; o.m_oButton = oApplyHint; });
		oMenu.m_oRESArrow1 = renderer("resArrowLeft", oResolution.transform, new Vector3(-1f, 0f, 0f));
		oMenu.m_oRESArrow2 = renderer("resArrowRight", oResolution.transform, new Vector3(1f, 0f, 0f));
		// fY + 0.8 gives back the resolution row (0.6), so Apply sits on that row, three units to
		// the right.
		GameObject oApply = Build.obj("buttonApplyRes", tOptions, new Vector3(3f, fY + 0.8f, 0f), null, "UI");
		Build.box(oApply, new Vector3(1f, 0.6f, 0.1f));
		Build.add<MouseOverAnimation>(renderer("buttonApplyResGraphic", oApply.transform, Vector3.zero).gameObject);
		Build.text("buttonApplyResText", oApply.transform, "APPLY");
		oMenu.m_oRESApply = oApply;
		// Quality takes the row at -0.2 that Apply skipped. Chameleon mode, set-up and back follow
		// at -1.0, -1.8 and -2.6.
		oMenu.m_oQuality = option<GUIOptionList>("quality", tOptions, ref fY);
		oMenu.m_oQuality.m_asOptions = new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		GUIElement oChameleonButton = entry("chameleonModeButton", tOptions, ref fY, "CHAMELEON MODE");
		GUIElement oConfigButton = entry("configDevice", tOptions, ref fY, "SET UP GAMEPAD");
		GUIElement oBack = entry("back", tOptions, ref fY, "BACK");
		oOptions.m_oSelectedElement = oMenu.m_oMusicVolume;
		Common.onChange(oOptionsButton, eGUIEventActivator.Green, oOptions, eGUIEventType.ChangeSelectedParent, eGUIEventSound.Accept);
		Common.onCall(oConfigButton, eGUIEventActivator.Green, oMenu, "configDevice");
		Common.onChange(oBack, eGUIEventActivator.Green, oMain, eGUIEventType.ChangeSelectedParent, eGUIEventSound.Cancel);	// leaving the options saves them
		back(oOptions, oMain);

		// chameleon mode: collected flies and ladybugs, the ranks they unlock
		GUIElement oChameleon = Common.group("chameleonMode", tDirector, new Vector3(0f, -3f * PAGE, 0f));
		page(oChameleon, "chameleonModeCamera");
		oMenu.m_oCollectiblesMenu = Build.add<CollectiblesMenu>(oChameleon.gameObject, o => {
			o.m_oFlies = text("flies", oChameleon.transform, new Vector3(-2f, 3f, 0f));
			o.m_oLadybugs = text("ladybugs", oChameleon.transform, new Vector3(2f, 3f, 0f));
		});
		// These writes assume StateMainMenu already holds m_aoUnlockTextMeshes with at least five
		// slots. The texts fall 1.1 apart, from y 1.5 to -2.9.
		for (int i = 0; i < 5; i++) {
			oMenu.m_aoUnlockTextMeshes[i] = text("unlock" + (i + 1), oChameleon.transform, new Vector3(0f, 1.5f - i * 1.1f, 0f));
		}
		Common.onChange(oChameleonButton, eGUIEventActivator.Green, oChameleon, eGUIEventType.ChangeSelectedParent, eGUIEventSound.Accept);
		// From chameleon mode the red button returns to options, not to the main page, because it
		// was opened from options.
		back(oChameleon, oOptions);

		foreach (GUIElement oEntry in new[] { oMenu.m_oMainStart, oMenu.m_oMainContinue, oAchievementsButton, oOptionsButton, oExitButton }) {
			Common.onDirection(oEntry);
		}
		Common.onCall(oExitButton, eGUIEventActivator.Green, oMenu, "exitGame");

		// gamepad set-up (StateConfigDevice): one prompt a control, read from the buttons of an unknown gamepad (joystick 1)
		oConfig.m_oText = text("configText", oConfig.transform, oOptions.transform.position + new Vector3(0f, 0f, -1f));
		oConfig.m_oUDP = new UnknownDeviceProfile();
		// Prompts and control types are parallel arrays of eleven. Prompt i asks for control i, so
		// both must keep the same length and order.
		oConfig.m_aoMappingTexts = new[] {
			"Press START", "Press the GREEN button", "Press the RED button", "Press the BLUE button", "Press the YELLOW button",
			"Press LB", "Press RB", "Press the d-pad UP", "Press the d-pad DOWN", "Press the d-pad LEFT", "Press the d-pad RIGHT"
		};
		oConfig.m_aoMappingTypes = new[] {
			InputControlType.Start, InputControlType.Action1, InputControlType.Action2, InputControlType.Action3, InputControlType.Action4,
			InputControlType.LeftBumper, InputControlType.RightBumper,
			InputControlType.DPadUp, InputControlType.DPadDown, InputControlType.DPadLeft, InputControlType.DPadRight
		};
	}

	// world _iWorld (0-based): levels in a 5x3 grid, the locks of levels 6 and 11, the arrow to the next world
	static GUIElement world(int _iWorld, Transform _tDirector, StateMainMenu _oMenu)
	{
		// _iWorld is 0-based, so world 0 becomes the group named "world1" with the camera
		// "world1Camera".
		GUIElement oWorld = Common.group("world" + (_iWorld + 1), _tDirector, new Vector3(2f * PAGE + _iWorld * PAGE, 0f, 0f));
		page(oWorld, "world" + (_iWorld + 1) + "Camera");
		Transform tWorld = oWorld.transform;
		for (int i = 0; i < Scenes.m_iLevelsPerWorld; i++) {
			// Levels are numbered across worlds from 1. With 15 levels per world, world index 1
			// and i = 0 gives level 16.
			int iLevel = _iWorld * Scenes.m_iLevelsPerWorld + i + 1;
			// The grid has five per row, two units apart, with rows 1.5 apart. i = 7 gives x = -4
			// + 2·2 = 0 and y = 1.5 - 1·1.5 = 0, the centre of the middle row.
			GUIElement oLevel = Common.element(iLevel.ToString(), tWorld, new Vector3(-4f + (i % 5) * 2f, 1.5f - (i / 5) * 1.5f, 0f));
			Build.text("number", oLevel.transform);
			// The hint is added only at index 14, the last slot of a 15-level world, just below
			// that level's number.
			if (i == 14) Build.text("beatLevelsToUnlock", oLevel.transform).transform.localPosition = new Vector3(0f, -0.4f, 0f);
			Common.onDirection(oLevel);
			Common.onCall(oLevel, eGUIEventActivator.Green, _oMenu, "playLevelPad");
			Common.onCall(oLevel, eGUIEventActivator.Blue, _oMenu, "playSpeedRunKeyMouse");
			// The first level of a world is what its page selects on arrival.
			if (i == 0) oWorld.m_oSelectedElement = oLevel;
		}
		// Each lock sits at the centre of the row that begins with level 6 or 11, 0.2 nearer the
		// camera than the buttons so it is drawn over that row.
		Build.obj("locked6", tWorld, new Vector3(0f, 0f, -0.2f));
		text("lockedText", tWorld.Find("locked6"), Vector3.zero);
		Build.obj("locked11", tWorld, new Vector3(0f, -1.5f, -0.2f));
		text("lockedText", tWorld.Find("locked11"), Vector3.zero);
		// Only worlds 0 to 3 get the arrow, which the menu's wiring looks up by the name
		// nextWorld.
		if (_iWorld < 4) Common.element("nextWorld", tWorld, new Vector3(6f, 0f, 0f), ">", false);
		return oWorld;
	}

	static GUIElementCinematic cinematic(string _sName, Transform _tDirector, Vector3 _vPosition, string _sText)
	{
		GameObject oObject = Build.obj(_sName, _tDirector, _vPosition);
		// The cinematic runs for six seconds to match its six-second animation. The value 1 is
		// kept in m_fNoSkipTime.
		GUIElementCinematic oCinematic = Build.add<GUIElementCinematic>(oObject, o => { o.m_bEnableSelection = true; o.m_fNoSkipTime = 1f; o.m_fCinematicTime = 6f; });
		oCinematic.m_oAnimations = new[] { Common.animation(Build.obj(_sName + "Animation", oObject.transform), 6f, "start") };
		Build.text(_sName + "Text", oObject.transform, _sText);
		page(oCinematic, _sName + "Camera");
		return oCinematic;
	}

	// the red button (pad B, Escape) on a page goes back to _oTo, as StateMainMenu does on Escape
	static void back(GUIElement _oPage, GUIElement _oTo)
	{
		// This uses ChangeSelected, while entering a page uses ChangeSelectedParent.
		Common.onChange(_oPage, eGUIEventActivator.Red, _oTo, eGUIEventType.ChangeSelected, eGUIEventSound.Cancel);
	}

	// a menu entry below the previous one (_fY goes down); up/down move between entries
	static GUIElement entry(string _sName, Transform _tPage, ref float _fY, string _sText)
	{
		return entry<GUIElement>(_sName, _tPage, ref _fY, _sText);
	}

	static T entry<T>(string _sName, Transform _tPage, ref float _fY, string _sText) where T : GUIElement
	{
		// _fY is the entry's height inside its page. The caller's variable keeps the lowered value
		// for the next entry.
		T oEntry = Common.element<T>(_sName, _tPage, new Vector3(0f, _fY, 0f), _sText);
		// A null target with ChangeElementAuto leaves the choice of neighbour to the event's own
		// handling.
		Common.onChange(oEntry, eGUIEventActivator.Up, null, eGUIEventType.ChangeElementAuto);
		Common.onChange(oEntry, eGUIEventActivator.Down, null, eGUIEventType.ChangeElementAuto);
		_fY -= 0.8f;
		return oEntry;
	}

	// an option widget: its value on its first TextMesh ("label")
	static T option<T>(string _sName, Transform _tPage, ref float _fY) where T : GUIOption
	{
		// Options are entries with empty text, so they also step fY down by 0.8 and get the Up and
		// Down events.
		return entry<T>(_sName, _tPage, ref _fY, "");
	}

	static TextMesh text(string _sName, Transform _tParent, Vector3 _vLocalPosition, string _sText = "")
	{
		TextMesh oText = Build.text(_sName, _tParent, _sText);
		// The position is set after Build.text, so it counts from the parent. With a null parent,
		// as in credits(), it is a world position.
		oText.transform.localPosition = _vLocalPosition;
		return oText;
	}

	static MeshRenderer renderer(string _sName, Transform _tParent, Vector3 _vLocalPosition)
	{
		// The material is looked up under the object's own name. A MeshFilter is added, but no
		// mesh is assigned here.
		MeshRenderer oRenderer = Build.add<MeshRenderer>(Build.obj(_sName, _tParent, _vLocalPosition), o => o.material = Common.material(_sName));
		Build.add<MeshFilter>(oRenderer.gameObject);
		return oRenderer;
	}

	// the credits level (where the chameleon can't be spotted): a walk from the start pad past the credits to the end pad
	public static void credits()
	{
		Common.baseSystems();
		Common.stateManager();
		Common.state<StateCredits>("StateCredits", eApplicationState.Credits, true);
		// The camera sits 10.4 above and 6 behind the origin, pitched 60 degrees down towards the
		// start pad.
		CameraPlay oCamera = Common.camera<CameraPlay>("CameraPlay", null, new Vector3(0f, 10.4f, -6f));
		oCamera.transform.rotation = Quaternion.Euler(60f, 0f, 0f);
		Build.add<CameraInitializer>(oCamera.gameObject);
		// The floors join end to end. The start pad spans x -1 to 1, the credits floor 1 to 40,
		// and the end pad 40 to 42.
		floor("startLevel", 0f, 2f, "startLevel");
		floor("creditsFloor", 20.5f, 39f, null);
		floor("endLevel", 41f, 2f, "endLevel");
		string[] asCredits = { "SPY CHAMELEON", "RGB AGENT", "THE END", "THANKS FOR PLAYING" };
		for (int i = 0; i < asCredits.Length; i++) {
			// The texts stand at x 6, 15, 24 and 33, all on the credits floor and 0.1 above its
			// top.
			Build.add<Billboard>(text("credits" + (i + 1), null, new Vector3(6f + i * 9f, 0.1f, 2f), asCredits[i]).gameObject);
		}

		// The player is added last, after the camera and floors it will use.
		LevelScene.player();
	}

	// a floor centred at x _fX, _fLength long along x and 4 wide, its top at y 0
	static void floor(string _sName, float _fX, float _fLength, string _sTag)
	{
		GameObject oFloor = Build.obj(_sName, null, new Vector3(_fX, 0f, 0f), _sTag, "sceneCollisions");
		// The box is 0.2 thick with its centre lowered by 0.1, so its top lies at y 0.
		Build.box(oFloor, new Vector3(_fLength, 0.2f, 4f)).center = new Vector3(0f, -0.1f, 0f);
		renderer(_sName + "Graphic", oFloor.transform, Vector3.zero);
	}
}
}
