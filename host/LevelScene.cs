using UnityEngine;

namespace SpyChameleonHost
{
// Build indices 2..76: the one level layout of all 75 levels. Right arrow is +x, up arrow +z; y up, floors' top at y 0.
// A corridor (z -2..2) runs from the start pad (x 0) to the end pad (x 50); sections of 6 units (x 1+6i..7+6i) have a
// corridor tile, an "A" tile above it (z 2..8) and a "B" tile below it (z -8..-2). Walking right along z 0 is safe.
public static class LevelScene
{
	public static void build(int _iBuildIndex)
	{
		Common.baseSystems();
		Common.stateManager();
		Common.state<StateShowLevel>("StateShowLevel", eApplicationState.ShowLevel, true);
		StatePlay oPlay = Common.state<StatePlay>("StatePlay", eApplicationState.Playing);
		StatePause oPause = Common.state<StatePause>("StatePause", eApplicationState.Paused);
		StateSpotted oSpotted = Common.state<StateSpotted>("StateSpotted", eApplicationState.Spotted);
		StateLevelCompleted oCompleted = Common.state<StateLevelCompleted>("StateLevelCompleted", eApplicationState.LevelCompleted);
		EnemyManager oEnemyManager = Build.add<EnemyManager>(Build.obj("EnemyManager"));
		Build.add<CheckpointManager>(Build.obj("CheckpointManager"));

		// the overview pose of the play camera, looking down along +z
		CameraPlay oCamera = Common.camera<CameraPlay>("CameraPlay", null, new Vector3(25f, 34.6f, -20f));
		oCamera.transform.rotation = Quaternion.Euler(60f, 0f, 0f);
		Build.add<CameraInitializer>(oCamera.gameObject);
		Build.add<CameraAttractor>(Build.obj("cameraAttractor", null, new Vector3(22f, 0f, 5f), "cameraAttractor"));

		floors();
		player();
		items();
		enemies(oEnemyManager);
		platforms();
		gui(oPlay, oPause, oSpotted, oCompleted);

		if (Scenes.isWorldsLastLevel(_iBuildIndex)) {
			GameObject oMission = Build.obj("-missionCinematic", null, new Vector3(1000f, 1000f, 1000f));
			Common.animation(oMission, 4f, "start");
		}
	}

	// ---------------------------------------------------------------- floors
	static ColoredObject s_oPanelTile;
	static ColoredObject s_oTimelineTile;

	static void floors()
	{
		floor("startLevel", -1f, 1f, -2f, 2f, eColor.None, "startLevel");
		floor("endLevel", 49f, 51f, -2f, 2f, eColor.None, "endLevel");
		// A tiles: blue under the robot (1), the rat (2), the fish (3); 6 is the coloured panel's, 7 the timeline's
		eColor[] aiA = { eColor.Green, eColor.Blue, eColor.Blue, eColor.Blue, eColor.Green, eColor.Green, eColor.Blue, eColor.Green };
		for (int i = 0; i < 8; i++) {
			float fX = 1f + 6f * i;
			floor("floor" + i, fX, fX + 6f, -2f, 2f, eColor.Green);
			ColoredObject oA = floor("floor" + i + "A", fX, fX + 6f, 2f, 8f, aiA[i]).GetComponent<ColoredObject>();
			floor("floor" + i + "B", fX, fX + 6f, -8f, -2f, eColor.Green);
			if (i == 6) s_oPanelTile = oA;
			if (i == 7) s_oTimelineTile = oA;
		}

		// the controls' tutorial on the corridor by the start: GlobalData shows the keyboard's or the pad's, as the level was started
		Transform tTutorials = Build.obj("tutorials", null, new Vector3(3f, 0.1f, -1.5f)).transform;
		Build.text("tutorialKeyboard", tTutorials, "ARROWS or WASD: walk | RETURN 9 0 ESCAPE: green blue yellow red");
		Build.text("tutorialPad", tTutorials, "LEFT STICK or D-PAD: walk | A X Y B: green blue yellow red");
	}

	// a root floor tile (its own root: the player looks for a ColoredObject in the hit collider's hierarchy)
	static GameObject floor(string _sName, float _fX0, float _fX1, float _fZ0, float _fZ1, eColor _iColor, string _sTag = null)
	{
		GameObject oFloor = Build.obj(_sName, null, new Vector3((_fX0 + _fX1) * 0.5f, 0f, (_fZ0 + _fZ1) * 0.5f), _sTag, "sceneCollisions");
		Build.box(oFloor, new Vector3(_fX1 - _fX0, 0.2f, _fZ1 - _fZ0)).center = new Vector3(0f, -0.1f, 0f);
		renderer(oFloor, "floor");
		if (_iColor != eColor.None) Build.add<ColoredObject>(oFloor, o => o.m_iColor = _iColor);
		return oFloor;
	}

	// ---------------------------------------------------------------- player
	internal static void player()
	{
		GameObject oPlayer = Build.obj("player", null, Vector3.zero, "player", "player");
		Build.box(oPlayer, new Vector3(0.5f, 1f, 0.5f)).center = new Vector3(0f, 0.5f, 0f);
		GameObject oMesh = Build.obj("ChameleonMesh", oPlayer.transform, Vector3.zero, null, "player");
		Build.add<SkinnedMeshRenderer>(oMesh, o => o.sharedMaterials = new[] { Common.material("chameleonBody"), Common.material("chameleonJersey"), Common.material("chameleonGloves") });
		Build.add<Animator>(oMesh);
		Build.obj("B_Tongue_AttachFly", oPlayer.transform, new Vector3(0f, 0.5f, 0.3f), null, "player");
		Transform tHand = Build.obj("hand", oPlayer.transform, new Vector3(0.3f, 0.5f, 0f), null, "player").transform;
		Build.add<ItemPicker>(oPlayer);
		Build.add<Player>(oPlayer, o => {
			o.moveSpeed = 4f;
			o.moveSpeedInBox = 2f;
			o.m_aoMaterials = colours("chameleon");
			o.m_aoJerseyMaterials = colours("jersey");
			o.m_aoGlovesMaterials = colours("gloves");
			o.m_oHandTransform = tHand;
			o.m_oHideToBoxJumpCurve = Common.curve(0f, 1f);
		});
	}

	// one material per eColor (Green..White)
	static Material[] colours(string _sName)
	{
		return new[] { Common.material(_sName + "Green"), Common.material(_sName + "Blue"), Common.material(_sName + "Yellow"), Common.material(_sName + "Red"), Common.material(_sName + "White") };
	}

	// ---------------------------------------------------------------- collectibles and checkpoint, on the corridor
	static void items()
	{
		pickable("fly", "miniCollectible", new Vector3(2.5f, 0f, 0f));
		pickable("medal", "collectible", new Vector3(4f, 0f, 0f));

		// after the robot: spotted before it, the level starts again (the fly comes back); after it, play goes on from here
		GameObject oCheckpoint = Build.obj("checkpoint", null, new Vector3(13f, 0f, 0f), "checkpoint");
		GameObject oArrow = Build.obj("CheckpointArrow", oCheckpoint.transform, new Vector3(0f, 1f, 0f));
		Common.animation(oArrow, 1f, "Idle");
		Build.add<LookAtTarget>(oArrow);
		renderer(oArrow, "checkpointArrow");
		trigger(oCheckpoint, 1f, true, new GameEvent { m_iType = eGameEvent.ActivateCheckpoint, m_oGameObject = oCheckpoint });
	}

	// picked (and hidden) when the player touches its child trigger (a Trigger reactivates its own object); a rollback gives it back.
	// An item to carry (not a collectible) is handed as its prefab: the player's hand gets a copy of it.
	static void pickable(string _sName, string _sTag, Vector3 _vPosition, GameObject _oPrefab = null)
	{
		GameObject oItem = Build.obj(_sName, null, _vPosition, _sTag);
		renderer(oItem, _sName);
		Build.add<PickableItem>(oItem, o => o.m_oPrefab = _oPrefab ?? oItem);
		trigger(Build.obj("trigger", oItem.transform, Vector3.zero), 1f, true,
			new GameEvent { m_iType = eGameEvent.AddItem, m_oGameObject = _oPrefab ?? oItem, m_bBool = true },
			new GameEvent { m_iType = eGameEvent.ActivateObject, m_oGameObject = oItem, m_bBool = false });
	}

	// ---------------------------------------------------------------- enemies (root objects: the spotter's root name gives the cinematic)
	static void enemies(EnemyManager _oEnemyManager)
	{
		// robot above section 1, looking -z: its cone covers z 2..8 around x 10 (x 8.5..11.5 at z 4), over a blue tile
		GameObject oRobot = Build.obj("robotStatic", null, new Vector3(10f, 1f, 8f), "enemy");
		oRobot.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		Build.add<Enemy>(oRobot, o => o.watchAngle = 0f);
		cone("sightCone", oRobot.transform, 6f, 40f);

		// a fly below section 1: touching it eats it
		Build.add<Fly>(Build.obj("flyStatic", null, new Vector3(10f, 0.5f, -4f), "enemy"));

		// a mouse going round x 14..18 at z 5 (above section 2); the switch below (x 16, z -4) mutates it into a rat
		GameObject oPath = Build.obj("ratPath", null, new Vector3(16f, 0f, 5f));
		Build.obj("waypoint0", oPath.transform, new Vector3(-2f, 0f, 0f));
		Build.obj("waypoint1", oPath.transform, new Vector3(2f, 0f, 0f));
		Engine.BeginAssets();
		GameObject oParticles = Build.obj("ratParticles");
		Engine.EndAssets();
		GameObject oRat = Build.obj("ratWalker", null, new Vector3(14f, 0f, 5f), "enemy");
		Build.add<PathFollower>(oRat, o => { o.path = oPath.transform; o.m_bManualUpdate = true; });	// moved by its Enemy
		GameObject oMouseMesh = Build.obj("mouse", oRat.transform, Vector3.zero);
		GameObject oRatMesh = Build.obj("rat", oRat.transform, Vector3.zero);
		renderer(oMouseMesh, "mouse");
		renderer(oRatMesh, "rat");
		Build.add<Rat>(oRat, o => {
			o.m_fSpeedMouse = 3f;
			o.m_fSpeedRat = 1.5f;
			o.m_oMouseAnimator = Build.add<Animator>(oMouseMesh);
			o.m_oRatAnimator = Build.add<Animator>(oRatMesh);
			o.m_oMouseRenderer = oMouseMesh;
			o.m_oRatRenderer = oRatMesh;
			o.m_oMouseCone = cone("mouseCone", oRat.transform, 2f, 60f);
			o.m_oRatCone = cone("ratCone", oRat.transform, 4f, 90f);
			o.m_oParticles = oParticles;
		});
		GameObject oMutationSwitch = Build.obj("mutationSwitch", null, new Vector3(16f, 0f, -4f));
		GameObject oMutationTrigger = Build.obj("mutationTrigger", oMutationSwitch.transform, Vector3.zero);
		trigger(oMutationTrigger, 1.5f, false, call(_oEnemyManager, "mutate", "mutateRollback"));

		// a fish in an aquarium above section 3 (x 21..23, z 4..6), watching +z; touching the glass disturbs it
		GameObject oAquarium = Build.obj("aquarium", null, new Vector3(22f, 0f, 5f), null, "sceneCollisions");
		Build.box(oAquarium, new Vector3(2f, 2f, 2f)).center = new Vector3(0f, 1f, 0f);
		renderer(oAquarium, "aquarium");
		Animation oAquariumAnimation = Common.animation(oAquarium, 0.5f, "Push00", "Push01", "Push02", "Push03", "Push04", "Push05", "Push06", "Push07");
		GameObject oFish = Build.obj("fish", null, new Vector3(22f, 1f, 5f), "enemy");
		Build.box(oFish, new Vector3(3.4f, 2f, 3.4f), true);
		cone("sightCone", oFish.transform, 3f, 60f);
		Build.add<Fish>(oFish, o => {
			o.watchAngle = 30f;
			o.m_fTimeToTurn = 0.5f;
			o.m_oOrientationCurve = Common.curve(0f, 1f);
			o.m_oAquarium = oAquarium.transform;
			o.m_oAquariumAnimation = oAquariumAnimation;
		});

		// a security camera below section 3 at (22, 2, -8) looking +z, sweeping 15 degrees: always sees x 22, z -7..-3
		GameObject oCameras = Build.obj("securityCamerasManager", null, new Vector3(22f, 0f, -8f));
		Build.add<SecurityCameras>(oCameras, o => o.watchAngle = 15f);
		GameObject oSecurityCamera = Build.obj("securityCamera", oCameras.transform, new Vector3(0f, 2f, 0f));
		renderer(oSecurityCamera, "securityCamera");
		cone("sightCone", oSecurityCamera.transform, 5f, 50f);
	}

	static SightCone cone(string _sName, Transform _oParent, float _fDistance, float _fAngle)
	{
		return Build.add<SightCone>(Build.obj(_sName, _oParent, Vector3.zero), o => {
			o.sightDistance = _fDistance;
			o.sightAngle = _fAngle;
			o.m_oMat = Common.material("sightCone");
			o.m_oBorderMat = Common.material("sightConeBorder");
		});
	}

	// ---------------------------------------------------------------- platforms (section 4..7): targets above, switches below at z -4
	static void platforms()
	{
		// a box to hide in above section 4
		GameObject oBox = Build.obj("box", null, new Vector3(28f, 0.5f, 4f));
		renderer(oBox, "box");
		Build.add<Animator>(oBox);
		Build.box(oBox, Vector3.one, true);
		Build.obj("B_Tongue_AttachFly", oBox.transform, new Vector3(0f, 0.2f, 0.3f));

		// a crate below section 4 (x 28, z -3.5) pushed towards -z along the moving zone (x 27.5..28.5, z -8..-3)
		GameObject oZone = Build.obj("movingZone", null, new Vector3(28f, 0f, -5.5f), null, "movingZone");
		Build.box(oZone, new Vector3(1f, 0.1f, 5f)).center = new Vector3(0f, -0.05f, 0f);
		GameObject oCrate = Build.obj("crate", null, new Vector3(28f, 0f, -3.5f), null, "sceneCollisions");
		Build.box(oCrate, Vector3.one).center = new Vector3(0f, 0.5f, 0f);
		renderer(oCrate, "crate");
		Build.add<Checkpointable>(oCrate);
		GameObject oPushZone = Build.obj("pushZone", oCrate.transform, new Vector3(0f, 0f, 1f));
		oPushZone.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		Build.box(oPushZone, Vector3.one, true).center = new Vector3(0f, 0.5f, 0f);
		Build.add<PushZone>(oPushZone);
		Build.obj("anchor", oPushZone.transform, Vector3.zero);

		// a door (x 32.5, z 4), its switch at x 32.5
		GameObject oDoor = Build.obj("door", null, new Vector3(32.5f, 0f, 4f));
		renderer(oDoor, "door");
		Animation oDoorAnimation = Common.animation(oDoor, 1f, "Close", "Open", "IdleOpen");
		switchFor("doorSwitch", 32.5f, Build.add<AnimatedDoor>(oDoor, o => o.m_oAnimation = oDoorAnimation));

		// a wall going z 3..7 at x 35.5 once its switch (x 35.5) starts it
		GameObject oWallPath = Build.obj("movingWallPath", null, new Vector3(35.5f, 0f, 5f));
		Build.obj("waypoint0", oWallPath.transform, new Vector3(0f, 0f, -2f));
		Build.obj("waypoint1", oWallPath.transform, new Vector3(0f, 0f, 2f));
		GameObject oWall = Build.obj("movingWall", null, new Vector3(35.5f, 0f, 3f), null, "sceneCollisions");
		Build.box(oWall, new Vector3(1f, 2f, 1f)).center = new Vector3(0f, 1f, 0f);
		renderer(oWall, "movingWall");
		PathFollower oWallFollower = Build.add<PathFollower>(oWall, o => { o.path = oWallPath.transform; o.orientate = false; o.m_bManualUpdate = true; });
		switchFor("movingWallSwitch", 35.5f, Build.add<MovingWall>(oWall, o => o.m_oPathFollower = oWallFollower));

		// a two-state console (x 38.5, z 4), its switch at x 38.5 works for a green player holding the key lying at x 40, z -4
		Engine.BeginAssets();
		GameObject oKey = Build.obj("key");
		Engine.EndAssets();
		pickable("keyPickable", null, new Vector3(40f, 0f, -4f), oKey);
		GameObject oConsole = Build.obj("console", null, new Vector3(38.5f, 0f, 4f));
		MeshRenderer oConsoleRenderer = renderer(oConsole, "console", "consoleScreenOff", "consoleLightOff");
		switchFor("consoleSwitch", 38.5f, Build.add<TwoStateConsole>(oConsole, o => {
			o.m_oMeshRenderer = oConsoleRenderer;
			o.m_aoMaterials = new[] { Common.material("consoleScreenOff"), Common.material("consoleScreenOn") };
			o.m_aoLightMaterials = new[] { Common.material("consoleLightOff"), Common.material("consoleLightOn") };
		}), new TriggerCondition { m_iType = eCondition.HasItem, m_oGameObject = oKey }, new TriggerCondition { m_iType = eCondition.IsColoured, m_iColor = eColor.Green });

		// a coloured panel: its switch (x 41.5) turns the A tile of section 6 (x 37..43, z 2..8) from blue to green and back
		GameObject oPanel = Build.obj("coloredPanel", null, new Vector3(41.5f, 0f, 2.5f));
		switchFor("coloredPanelSwitch", 41.5f, Build.add<ColoredPanel>(oPanel, o => { o.m_oColoredObject = s_oPanelTile; o.m_iOnColor = eColor.Green; o.m_iOffColor = eColor.Blue; }));

		// a timeline: the A tile of section 7 (x 43..49, z 2..8) is green for 2 s, blue for 2 s, and so on
		Build.add<Trigger>(Build.obj("timeline"), o => {
			o.m_iType = eTrigger.Always;
			o.m_bTimeline = true;
			o.m_bLoops = true;
			o.m_fTimelineLength = 4f;
			o.m_aoEvents = new[] {
				new GameEvent { m_iType = eGameEvent.ChangeColor, m_oComponent = s_oTimelineTile, m_iColor = eColor.Green, m_fTime = 0f },
				new GameEvent { m_iType = eGameEvent.ChangeColor, m_oComponent = s_oTimelineTile, m_iColor = eColor.Blue, m_fTime = 2f }
			};
			o.m_iEvents = 2;
		});
	}

	// a floor switch at (_fX, 0, -4): "buttonTrigger" calls _oTarget.onOff each time the player steps on it
	static void switchFor(string _sName, float _fX, TriggerableElement _oTarget, params TriggerCondition[] _aoConditions)
	{
		GameObject oSwitch = Build.obj(_sName, null, new Vector3(_fX, 0f, -4f));
		renderer(oSwitch, "switch");
		Trigger oTrigger = trigger(Build.obj("buttonTrigger", oSwitch.transform, Vector3.zero), 1.5f, false, call(_oTarget, "onOff", "onOff"));
		oTrigger.m_aoConditions = _aoConditions;
		oTrigger.m_iConditions = _aoConditions.Length;
	}

	static GameEvent call(Component _oTarget, string _sMethod, string _sRollback)
	{
		return new GameEvent { m_iType = eGameEvent.CallMethod, m_oComponent = _oTarget, m_sName = _sMethod, m_sName2 = _sRollback };
	}

	// a cube trigger of side _fSize standing on the floor, played by the player
	static Trigger trigger(GameObject _oObject, float _fSize, bool _bOneShot, params GameEvent[] _aoEvents)
	{
		Build.box(_oObject, Vector3.one * _fSize, true).center = new Vector3(0f, _fSize * 0.5f, 0f);
		return Build.add<Trigger>(_oObject, o => {
			o.m_sTag = "player";
			o.m_bOneShot = _bOneShot;
			o.m_aoEvents = _aoEvents;
			o.m_iEvents = _aoEvents.Length;
		});
	}

	static MeshRenderer renderer(GameObject _oObject, params string[] _asMaterials)
	{
		Build.add<MeshFilter>(_oObject);
		Material[] aoMaterials = new Material[_asMaterials.Length];
		for (int i = 0; i < aoMaterials.Length; i++) aoMaterials[i] = Common.material(_asMaterials[i]);
		return Build.add<MeshRenderer>(_oObject, o => o.sharedMaterials = aoMaterials);
	}

	static TextMesh text(string _sName, Transform _oParent, Vector3 _vPosition, string _sText = "")
	{
		TextMesh oText = Build.text(_sName, _oParent, _sText);
		oText.transform.localPosition = _vPosition;
		return oText;
	}

	// ---------------------------------------------------------------- GUI: in front of the 2D camera, 100 pixels a unit
	static void gui(StatePlay _oPlay, StatePause _oPause, StateSpotted _oSpotted, StateLevelCompleted _oCompleted)
	{
		GameObject oGUI = Build.obj("gui");
		Build.add<GUIPutAt2DCamera>(oGUI);
		Transform tGUI = oGUI.transform;

		// HUD and countdown (StatePlay shows them)
		GameObject oHUD = Build.obj("hud", tGUI);
		_oPlay.m_oPlayUI = oHUD;
		_oPlay.m_oLevelNumber = text("level", oHUD.transform, new Vector3(-8f, 4.8f, 0f));
		_oPlay.m_oCurrentTime = text("time", oHUD.transform, new Vector3(-5f, 4.8f, 0f));
		_oPlay.m_oBeatTimeText = text("timeToBeat", oHUD.transform, new Vector3(-3f, 4.8f, 0f));
		_oPlay.m_oFliesText = text("flies", oHUD.transform, new Vector3(3f, 4.8f, 0f));
		_oPlay.m_oLadybugText = text("ladybugs", oHUD.transform, new Vector3(5f, 4.8f, 0f));
		_oPlay.m_oGUITime = icon("timeIcon", oHUD.transform, new Vector3(-5.5f, 4.8f, 0f));
		_oPlay.m_oGUIFlies = icon("fliesIcon", oHUD.transform, new Vector3(2.5f, 4.8f, 0f));
		_oPlay.m_oGUILadybugs = icon("ladybugsIcon", oHUD.transform, new Vector3(4.5f, 4.8f, 0f));
		_oPlay.m_oLockedLadybugs = text("ladybugsLocked", oHUD.transform, new Vector3(5f, 4.4f, 0f), "locked").gameObject;
		GameObject oCountdown = Build.obj("countdown", tGUI);
		_oPlay.m_oCountdown = oCountdown;
		_oPlay.m_oReadyText = text("ready", oCountdown.transform, new Vector3(0f, 1f, 0f), "ready?");
		_oPlay.m_oReady = countdown(_oPlay.m_oReadyText.gameObject, _oPlay.readyTime);
		_oPlay.m_oGo = countdown(text("go", oCountdown.transform, new Vector3(0f, 1f, 0f), "GO!").gameObject, 1f);
		UnityUtils.makeVisible(oHUD, false);
		UnityUtils.makeVisible(oCountdown, false);

		// pause: resume, restart, exit; the level's missions
		GUIElement oPause = director("pause", tGUI, Vector3.zero);
		_oPause.m_oDirector = oPause;
		_oPause.m_oFadeColor = new Color(0f, 0f, 0f, 0.5f);
		menu(oPause, 1f,
			button("resume", oPause.transform, new Vector3(0f, 1f, 0f), "RESUME", _oPause, "resumeGame"),
			button("restart", oPause.transform, new Vector3(0f, 0f, 0f), "RESTART", _oPause, "restartLevel"),
			button("exit", oPause.transform, new Vector3(0f, -1f, 0f), "EXIT TO MENU", _oPause, "exitToMenu"));
		_oPause.m_oBool1 = icon("missionFlies", oPause.transform, new Vector3(-3f, -2.5f, 0f), "all flies");
		_oPause.m_oBool2 = icon("missionLadybugs", oPause.transform, new Vector3(-1f, -2.5f, 0f), "ladybug");
		_oPause.m_oBool3 = icon("missionTime", oPause.transform, new Vector3(1f, -2.5f, 0f), "time to beat");
		_oPause.m_oTimeToBeat = text("timeToBeat", oPause.transform, new Vector3(2.5f, -2.5f, 0f));
		_oPause.m_oLockedLadybugs = text("ladybugsLocked", oPause.transform, new Vector3(-1f, -3f, 0f), "locked").gameObject;

		// spotted: try again, restart, exit; in the half of the screen the cinematic leaves free
		_oSpotted.m_oDirectorUp = spotted("spottedUp", tGUI, new Vector3(0f, 2.5f, 0f), _oSpotted);
		_oSpotted.m_oDirectorDown = spotted("spottedDown", tGUI, new Vector3(0f, -2.5f, 0f), _oSpotted);

		// level completed: results (m_oDirector) and the buttons shown after them; the state reads the keys itself
		// (one unit further from the 2D camera: its always active marks never hide the pause and spotted buttons)
		GUIElement oCompleted = director("levelCompleted", tGUI, new Vector3(0f, 0f, 1f));
		Transform tCompleted = oCompleted.transform;
		_oCompleted.m_oDirector = oCompleted.gameObject;
		_oCompleted.m_oLevelCompletedDirector = oCompleted;
		GameObject oPanel = Build.obj("panel", tCompleted, new Vector3(0f, 4f, 0f));
		_oCompleted.m_oLevelCompletedAnimator = panelAnimator(oPanel);
		_oCompleted.m_oLevelNumberObject = Build.obj("levelNumberObject", tCompleted, new Vector3(3f, 4f, 0f)).transform;
		_oCompleted.m_oLevelNumber = text("levelNumber", _oCompleted.m_oLevelNumberObject, Vector3.zero);
		_oCompleted.m_oTime = text("time", tCompleted, new Vector3(-3f, 2.5f, 0f));
		_oCompleted.m_oTimeToBeat = text("timeToBeat", tCompleted, new Vector3(0f, 2.5f, 0f));
		_oCompleted.m_oTimeBest = text("timeBest", tCompleted, new Vector3(3f, 2.5f, 0f));
		_oCompleted.m_oNewCompleted = badge("newCompleted", tCompleted, new Vector3(-4f, 2.5f, 0f));
		_oCompleted.m_oNewBestTime = badge("newBestTime", tCompleted, new Vector3(4f, 2.5f, 0f));
		_oCompleted.m_oBool1 = icon("missionFlies", tCompleted, new Vector3(-3f, 1.5f, 0f), "all flies");
		_oCompleted.m_oBool2 = icon("missionLadybugs", tCompleted, new Vector3(0f, 1.5f, 0f), "ladybug");
		_oCompleted.m_oBool3 = icon("missionTime", tCompleted, new Vector3(3f, 1.5f, 0f), "time to beat");
		_oCompleted.m_oNew1 = badge("new1", tCompleted, new Vector3(-3f, 0.8f, 0f));
		_oCompleted.m_oNew3 = badge("new3", tCompleted, new Vector3(0f, 0.8f, 0f));
		_oCompleted.m_oNew2 = badge("new2", tCompleted, new Vector3(3f, 0.8f, 0f));
		_oCompleted.m_oUnlocked = text("ladybugUnlocked", tCompleted, new Vector3(0f, -0.5f, 0f), "LADYBUG UNLOCKED").gameObject;
		_oCompleted.m_oNewLevelsUnlocked = text("newLevelsUnlocked", tCompleted, new Vector3(0f, -1.5f, 0f), "NEW LEVELS UNLOCKED").gameObject;
		GameObject oButtons = Build.obj("levelCompletedButtons", tGUI, new Vector3(0f, -4f, 1f));
		_oCompleted.m_oButtonsDirector = oButtons;
		_oCompleted.m_oLevelCompletedButtonsAnimator = panelAnimator(oButtons);
		button("buttonA", oButtons.transform, new Vector3(-3f, 0f, 0f), "NEXT", _oCompleted, "doNextLevel", false);
		button("buttonY", oButtons.transform, new Vector3(0f, 0f, 0f), "RESTART", _oCompleted, "doRestart", false);
		button("buttonB", oButtons.transform, new Vector3(3f, 0f, 0f), "MENU", _oCompleted, "doGoToMenu", false);
		UnityUtils.makeVisible(oCompleted.gameObject, false);
		UnityUtils.makeVisible(oButtons, false);

		// the six spotted cinematics, moved up or down by CinematicManager.setUpDown
		GameObject oCinematics = Build.obj("CinematicManager");
		GameObject oMaster = Build.obj("cinematics", oCinematics.transform);
		string[] asCinematics = { "cinematicCameras", "cinematicRobot", "cinematicFish", "cinematicRat", "cinematicMouse", "cinematicFly" };
		Animator[] aoCinematics = new Animator[asCinematics.Length];
		for (int i = 0; i < aoCinematics.Length; i++) aoCinematics[i] = Build.add<Animator>(Build.obj(asCinematics[i], oMaster.transform));
		Transform tOrigin = Build.obj("cinematicOrigin", tGUI, new Vector3(0f, -2.7f, 0f)).transform;
		Build.add<CinematicManager>(oCinematics, o => { o.m_oCinematicMaster = oMaster; o.m_oCinematicOrigin = tOrigin; o.m_aoCinematics = aoCinematics; });

		// scaled once built (a parent set later keeps the child's world scale)
		tGUI.localScale = new Vector3(100f, 100f, 1f);
	}

	static GUIElement director(string _sName, Transform _oParent, Vector3 _vPosition)
	{
		GUIElement oDirector = Common.group(_sName, _oParent, _vPosition, false);
		oDirector.m_bDirector = true;
		oDirector.m_bCamera2D = true;
		return oDirector;
	}

	// a director's vertical (_fStep 1) or horizontal (0) list of buttons, the first selected; arrows move along it
	static void menu(GUIElement _oDirector, float _fStep, params GUIElement[] _aoButtons)
	{
		_oDirector.m_oSelectedElement = _aoButtons[0];
		for (int i = 0; i < _aoButtons.Length; i++) {
			if (i > 0) Common.onChange(_aoButtons[i], _fStep > 0 ? eGUIEventActivator.Up : eGUIEventActivator.Left, _aoButtons[i - 1]);
			if (i < _aoButtons.Length - 1) Common.onChange(_aoButtons[i], _fStep > 0 ? eGUIEventActivator.Down : eGUIEventActivator.Right, _aoButtons[i + 1]);
		}
	}

	// a button calling _oState._sMethod: accept (when selectable) or click
	static GUIElement button(string _sName, Transform _oParent, Vector3 _vPosition, string _sText, GameState _oState, string _sMethod, bool _bSelectable = true)
	{
		GUIElement oButton = Common.element(_sName, _oParent, _vPosition, _sText, _bSelectable);
		oButton.m_oMaterial = Common.material("button");
		if (_bSelectable) {
			Common.selectAnims(oButton.gameObject);
			Common.onCall(oButton, eGUIEventActivator.Green, _oState, _sMethod);
		}
		Common.onCall(oButton, eGUIEventActivator.Touched, _oState, _sMethod);
		return oButton;
	}

	// a coloured mark (achieved or not), not selectable
	static GUIElement icon(string _sName, Transform _oParent, Vector3 _vPosition, string _sText = null)
	{
		GUIElement oIcon = Common.element(_sName, _oParent, _vPosition, _sText, false);
		oIcon.m_oMaterial = Common.material(_sName);
		return oIcon;
	}

	static GUIElement spotted(string _sName, Transform _oParent, Vector3 _vPosition, StateSpotted _oState)
	{
		GUIElement oDirector = director(_sName, _oParent, _vPosition);
		menu(oDirector, 0f,
			button("tryAgain", oDirector.transform, new Vector3(-3f, 0f, 0f), "TRY AGAIN", _oState, "tryAgain"),
			button("restart", oDirector.transform, new Vector3(0f, 0f, 0f), "RESTART", _oState, "restartLevel"),
			button("exit", oDirector.transform, new Vector3(3f, 0f, 0f), "EXIT TO MENU", _oState, "exitToMenu"));
		oDirector.gameObject.SetActive(false);
		return oDirector;
	}

	// "ready?" / "GO!": shown ("start") shrinking away over _fTime, hidden ("off") before
	static GUIAnimator countdown(GameObject _oObject, float _fTime)
	{
		GUIAnimation oOff = Common.anim(_oObject, "off", 0f, 0f, 1f, true);
		Common.anim(_oObject, "start", 1f, 0f, _fTime);
		GUIAnimator oAnimator = _oObject.GetComponent<GUIAnimator>();
		oAnimator.m_oCurrentAnimation = oOff;
		return oAnimator;
	}

	static GUIAnimator panelAnimator(GameObject _oObject)
	{
		Common.anim(_oObject, "enter", 0f, 1f, 0.3f);
		Common.anim(_oObject, "idleOff", 0f, 0f, 1f, true);
		return _oObject.GetComponent<GUIAnimator>();
	}

	// a "NEW" mark that appears after the results
	static LevelCompletedNew badge(string _sName, Transform _oParent, Vector3 _vPosition)
	{
		TextMesh oText = text(_sName, _oParent, _vPosition, "NEW");
		Common.anim(oText.gameObject, "enter", 0f, 1f, 0.3f);
		return Build.add<LevelCompletedNew>(oText.gameObject, o => { o.m_oNewRenderer = oText.GetComponent<Renderer>(); o.m_oAnimator = oText.GetComponent<GUIAnimator>(); });
	}
}
}
