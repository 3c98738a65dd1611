using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;
using static TestGame;

// The menus played through the host's scenes with typed keys, waits and clicks
public class MenuTests
{
	// the logo accepted once it listens, then the menu faded in
	static string toMenu(TestGame _oGame)
	{
		// Return is ignored until the logo listens (see the early press in the first test). 2.1 s
		// is past that, and 2.5 s lets the menu fade in.
		return _oGame.run("wait 2.1", "press Return", "wait 2.5", "screen");
	}

	/// <summary>
	/// Find sees only active objects; a missing or inactive name throws on GetComponent.
	/// </summary>
	static GUIElement element(string _sName)
	{
		return GameObject.Find(_sName).GetComponent<GUIElement>();
	}

	// a left click on the object, where the main camera shows it
	static string click(TestGame _oGame, string _sName)
	{
		Vector3 v = CameraManager.Instance.m_oCamera.WorldToViewportPoint(GameObject.Find(_sName).transform.position);
		// Invariant keeps a dot as the decimal separator under any culture. The viewport point
		// runs 0..1, so 0.5 across a 1920 wide screen clicks at x 960.
		return _oGame.run(FormattableString.Invariant($"click {v.x * Screen.width} {v.y * Screen.height}"));
	}

	[Fact]
	public void start_appliesSavedSettings_thenLogo_thenMenuOnAcceptOrAfterItsTime()
	{
		using (TestGame oGame = withSave(o => { o.m_iResolutionWidth = 1280; o.m_iResolutionHeight = 720; o.m_iQualityLevel = 1; o.m_fMusicVolume = 0.3f; o.m_fSoundVolume = 0.4f; })) {
			Assert.Equal((1280, 720, false), (Screen.width, Screen.height, Screen.fullScreen));
			Assert.Equal(1, QualitySettings.GetQualityLevel());
			Assert.Equal((0.3f, 0.4f), (AudioManager.Instance.getVolume("music"), AudioManager.Instance.getVolume("sound")));

			string sOut = oGame.run("wait 0.1", "press Return", "wait 2");
			Assert.Contains("scene 0: StateLogo", sOut);
			Assert.DoesNotContain("scene 1", sOut);	// too early to accept
			sOut = oGame.run("press Return", "wait 2.5", "screen");
			Assert.Contains("scene 1: StateMainMenu", sOut);
			Assert.Contains("menuDirector: main > start", sOut);

			// Restarted with no input: the logo moves on by itself between 11.5 s and 14 s.
			oGame.start();
			Assert.DoesNotContain("scene 1", oGame.run("wait 11.5"));
			Assert.Contains("scene 1: StateMainMenu", oGame.run("wait 2.5"));
		}
	}

	[Fact]
	public void levelSelect_showsLocksNumbersMaterialsStars_andLoadsTheChosenLevelByKeyPadOrClick()
	{
		// level 1 in speed-run time (laurel), 2 late with its flies, 3 in the time to beat with its ladybugs
		using (TestGame oGame = withSave(o => {
			completed(3, 2)(o);
			o.m_aoSinglePlayerLevels[1].time = 30f;
			o.m_aoSinglePlayerLevels[2].time = 16f;
			o.m_aoSinglePlayerLevels[2].collectibles = true;
		})) {
			Assert.Contains("menuDirector: main > continue", toMenu(oGame));
			string sOut = oGame.run("press Return", "wait 1.7", "press Joystick1Button0", "wait 0.8", "screen");	// the intro skipped by the pad's A
			Assert.Contains("menuDirector: world1 > 1 [levelLaurel]", sOut);
			Assert.Contains("1/number: 01", sOut);
			Assert.Contains("lockedText: 4 more levels to UNLOCK", sOut);
			Assert.Equal(new[] { "levelLaurel", "levelCompleted", "levelCompleted", "levelNormal" }, new[] { "1", "2", "3", "4" }.Select(s => element(s).m_oMaterial.name));
			// GetComponentsInChildren lists the level's own GUIElement first; Skip(1) leaves only
			// the stars under it.
			string[] Stars(string s) => GameObject.Find(s).GetComponentsInChildren<GUIElement>().Skip(1).Select(o => o.name).ToArray();
			Assert.Equal(new[] { "miniCollectible(Clone)", "timeBeat(Clone)" }, Stars("1"));
			Assert.Equal(new[] { "miniCollectible(Clone)" }, Stars("2"));
			Assert.Equal(new[] { "timeBeat(Clone)", "collectible(Clone)" }, Stars("3"));

			// down from 1 reaches 6, not the locked 11; the keyboard's accept plays it
			Assert.Contains("world1 > 6 [levelNormal]", oGame.run("press Down", "wait 0.3", "press Down", "wait 0.3", "screen"));
			// Scene index is level number plus one: level 6 plays in scene 7, level 7 in scene 8,
			// level 75 in scene 76.
			Assert.Contains("scene 7: StateShowLevel", oGame.run("hold Return 0.1", "wait 2.5"));
			Assert.False(GlobalData.Instance.m_bStartPad);
			Assert.Contains("tutorialKeyboard: ARROWS", oGame.run("screen"));

			// back from the pause to the level in the menu: the pad's accept, then two clicks on level 7
			string[] asBack = { "press Return", "wait 1.5", "press Space", "wait 0.5", "press Down", "press Down", "press Return", "wait 2.5" };
			Assert.Contains("scene 1: StateMainMenu", oGame.run(asBack));
			// The menu comes back with level 6 still selected, so the pad's A replays it in scene
			// 7, now with pad hints.
			Assert.Contains("scene 7: StateShowLevel", oGame.run("press Joystick1Button0", "wait 2.5"));
			Assert.True(GlobalData.Instance.m_bStartPad);
			Assert.Contains("tutorialPad: LEFT STICK", oGame.run("screen"));
			oGame.run(asBack);
			click(oGame, "7");
			// The first click only selects level 7; the second click on it plays it.
			Assert.Equal("7", StateMainMenu.Instance.m_oMenuDirector.m_oSelectedElement.m_oSelectedElement.name);
			click(oGame, "7");
			Assert.Contains("scene 8: StateShowLevel", oGame.run("wait 2.5"));
		}
	}

	[Fact]
	public void progress_showsPercentageStatsAndTheCompletionTexture()
	{
		// every level with its flies, ladybugs and time: 375 of 465 without achievements, all of it with them
		Action<SaveData> oAll = o => {
			completed(75, 75)(o);
			foreach (SaveDataLevel oLevel in o.m_aoSinglePlayerLevels) oLevel.collectibles = true;
			o.m_iColorChanges = 321;
			// Index 40 is shown one-based as level 41.
			o.m_aoSinglePlayerLevels[40].spotted = 7;
		};
		using (TestGame oGame = withSave(oAll)) {
			toMenu(oGame);
			string sOut = oGame.run("press Down", "wait 0.3", "press Return", "wait 1", "screen");
			Assert.Contains("menuDirector: achievements > achievementsTable > achievement0", sOut);
			// 375 of 465 is 80.6%, shown truncated as 80. With the achievements added it is 100.
			Assert.Contains("percentage: 80", sOut);
			Assert.Contains("| Total color changes | Total spotted times | Spotted at level 41 |", sOut);
			Assert.Contains("stats2: 80% | 0.00s | 12m 30.00s | 0m | 0 | 321 | 0 | 7 |", sOut);
			Assert.True(StateMainMenu.Instance.m_oCompleteTexture.enabled);
			Assert.False(StateMainMenu.Instance.m_oFullCompleteTexture.enabled);

			foreach (AchievementData oAchievement in AchievementManager.Instance.m_aoValues) oAchievement.completed = true;
			DataManager.Instance.save();
			oGame.start();
			toMenu(oGame);
			Assert.Contains("percentage: 100", oGame.run("press Down", "wait 0.3", "press Return", "wait 1", "screen"));
			Assert.True(StateMainMenu.Instance.m_oFullCompleteTexture.enabled);
			Assert.False(StateMainMenu.Instance.m_oCompleteTexture.enabled);
		}
	}

	[Fact]
	public void achievements_colourTheThirtyEntries_andDescribeTheSelectedOne()
	{
		using (TestGame oGame = withSave(o => AchievementManager.Instance.achieve(eAchievement.CompleteWorld1))) {
			toMenu(oGame);
			string sOut = oGame.run("press Down", "wait 0.3", "press Return", "wait 1", "press Right", "wait 0.3", "screen");
			Assert.Contains("achievementsTable > achievement1", sOut);
			Assert.Contains("achievementDescription: Complete World 1 - Complete every level of world 1", sOut);
			// Skip(1) drops the table's own GUIElement, leaving the 30 entries.
			GUIElement[] aoEntries = GameObject.Find("achievementsTable").GetComponentsInChildren<GUIElement>().Skip(1).ToArray();
			Assert.Equal(30, aoEntries.Length);
			Assert.Equal(new[] { false, true, false }, aoEntries.Take(3).Select(o => o.GetComponent<MeshRenderer>().material.color == GlobalData.Instance.m_oAchievedColor));

			click(oGame, "achievement13");
			Assert.Contains("achievementDescription: Ladybugs 75 - Collect all the ladybugs in all 75 levels", oGame.run("wait 0.1", "screen"));
			Assert.Contains("menuDirector: main", oGame.run("press Escape", "wait 1", "screen"));
		}
	}

	[Fact]
	public void options_changeVolumesFullScreenResolutionAndQuality_savedOnLeaving()
	{
		using (TestGame oGame = new TestGame()) {
			toMenu(oGame);
			string sOut = oGame.run("press Down", "wait 0.3", "press Down", "wait 0.3", "press Return", "wait 1", "press Right", "press Down", "press Left", "screen");
			Assert.Contains("musicSlider/label: 80%", sOut);
			Assert.Contains("soundSlider/label: 60%", sOut);
			Assert.Equal((0.8f, 0.6f), (AudioManager.Instance.getVolume("music"), AudioManager.Instance.getVolume("sound")));

			// full screen on (only at the native resolution; the resolution can't change then), and off again
			sOut = oGame.run("press Down", "press Right", "screen");
			Assert.Contains("fullScreen/label: YES", sOut);
			Assert.True(Screen.fullScreen);
			Assert.False(element("resolution").m_bEnableSelection);
			sOut = oGame.run("press Right", "press Down", "press Left", "screen");
			Assert.Contains("resolution/label: 1600x900", sOut);
			// The resolution only changes when buttonApplyRes is clicked, so the width stays at
			// the native 1920.
			Assert.Equal(1920, Screen.width);
			click(oGame, "buttonApplyRes");
			Assert.Equal((1600, 900, false), (Screen.width, Screen.height, Screen.fullScreen));
			// Full screen can be chosen only at the native resolution, so it is disabled at
			// 1600x900.
			Assert.False(element("fullScreen").m_bEnableSelection);

			sOut = oGame.run("press Down", "press Right", "press Return", "screen");
			Assert.Contains("quality/label: Good", sOut);
			Assert.Equal(3, QualitySettings.GetQualityLevel());

			string sSave = Path.Combine(oGame.m_sDataFolder, DataManager.Instance.m_sDefaultSaveName);
			// Changing options alone writes no save; leaving the page writes it.
			Assert.False(File.Exists(sSave));
			Assert.Contains("menuDirector: main", oGame.run("press Escape", "wait 1", "screen"));
			Assert.True(File.Exists(sSave));
			oGame.start();
			Assert.Equal((1600, 900, 3, 0.8f, 0.6f), (Screen.width, Screen.height, QualitySettings.GetQualityLevel(), AudioManager.Instance.getVolume("music"), AudioManager.Instance.getVolume("sound")));
		}
	}

	[Fact]
	public void chameleonMode_countsTheCollectedFliesAndLadybugs_andShowsTheRanksTheyUnlock()
	{
		// 40 flies and 10 ladybugs
		using (TestGame oGame = withSave(o => { for (int i = 0; i < 20; i++) { o.m_aoSinglePlayerLevels[i].miniFlies = 2; o.m_aoSinglePlayerLevels[i].ladybugs = i % 2; } })) {
			toMenu(oGame);
			oGame.run("press Down", "wait 0.3", "press Down", "wait 0.3", "press Return", "wait 1", "screen");
			string sOut = oGame.run("press Down", "press Down", "press Down", "press Down", "press Down", "press Return", "wait 0.6", "screen");
			Assert.Contains("menuDirector: chameleonMode", sOut);
			// The counters animate up, so 0.6 s in they have not reached 40.
			Assert.DoesNotContain("flies: 40", sOut);	// still counting up
			Assert.Contains("unlock1: Rookie agent | UNLOCKED", sOut);
			sOut = oGame.run("wait 1", "screen");
			Assert.Contains("flies: 40\nladybugs: 10\nunlock2: Field agent | UNLOCKED\nunlock3: Special agent | 5 flies and 5 ladybugs to unlock", sOut);
			// Rank 5 needs 75 of each: 40 + 35 flies and 10 + 65 ladybugs. Rank 3 likewise needs
			// 45 flies and 15 ladybugs.
			Assert.Contains("unlock5: RGB agent | 35 flies and 65 ladybugs to unlock", sOut);
			// Only the first two ranks are reached, so only they take the achieved colour.
			Assert.Equal(new[] { true, true, false, false, false }, StateMainMenu.Instance.m_aoUnlockTextMeshes.Select(o => o.color == GlobalData.Instance.m_oAchievedColor));
			Assert.Contains("menuDirector: options > chameleonModeButton", oGame.run("press Escape", "wait 1", "screen"));
		}
	}

	[Fact]
	public void configDevice_mapsAnUnknownGamepadOverTheMenu_thenItDrivesTheMenu()
	{
		using (TestGame oGame = new TestGame()) {
			toMenu(oGame);
			oGame.run("press Down", "wait 0.3", "press Down", "wait 0.3", "press Return", "wait 1");
			string sOut = oGame.run("press Down", "press Down", "press Down", "press Down", "press Down", "press Down", "press Return", "wait 0.1");
			Assert.Contains("scene 1: StateConfigDevice", sOut);
			Assert.True(FadeManager.Instance.m_oQuadRenderer.enabled);

			// START, GREEN, RED, BLUE, YELLOW, LB, RB, UP, DOWN, LEFT, RIGHT on the gamepad's buttons 8..18, each after its prompt
			for (int i = 8; i <= 18; i++) {
				Assert.Contains("configText: " + StateConfigDevice.Instance.m_aoMappingTexts[i - 8], oGame.run("screen"));
				// The confirmation is read right after the press. The wait then lets the next
				// prompt replace it.
				Assert.Contains("configText: Good! Next one...", oGame.run("press Joystick1Button" + i, "screen", "wait 0.6"));
			}
			Assert.Contains("configText: Thats all! Enjoy!", oGame.run("screen"));
			Assert.Contains("scene 1: StateMainMenu", oGame.run("wait 2.1"));

			// the gamepad's UP and GREEN now move to the chameleon mode entry and open it
			Assert.Contains("menuDirector: options > chameleonModeButton", oGame.run("press Joystick1Button15", "wait 0.9", "screen"));
			// Config ran over the menu under a fade, which is cleared once back in the menu.
			Assert.False(FadeManager.Instance.m_oQuadRenderer.enabled);	// faded out
			Assert.Contains("menuDirector: chameleonMode", oGame.run("press Joystick1Button9", "wait 0.6", "screen"));
			Assert.Equal("Unknown Device", InControl.InputManager.ActiveDevice.Name);
		}
	}

	// the game's own save format without what older versions did not store: the quality level and the achievements
	[Serializable]
	class OlderSave : ISerializable
	{
		public SaveData m_oData;

		public void GetObjectData(SerializationInfo _oInfo, StreamingContext _oContext)
		{
			// A full SaveData SerializationInfo is filled first so that only the named entries are
			// dropped and every other field keeps its name and type.
			SerializationInfo oAll = new SerializationInfo(typeof(SaveData), new FormatterConverter());
			m_oData.GetObjectData(oAll, _oContext);
			// SetType writes the entries under SaveData, so the game reads this stream back as its
			// own SaveData and never needs OlderSave.
			_oInfo.SetType(typeof(SaveData));
			foreach (SerializationEntry o in oAll) {
				// Leaving out qualityLevel and every achievement_ entry makes the load fall back:
				// quality 3 and no achievement completed, as checked after the next start.
				if (o.Name != "qualityLevel" && !o.Name.StartsWith("achievement_")) _oInfo.AddValue(o.Name, o.Value, o.ObjectType);
			}
		}
	}

	[Fact]
	public void saveAndLoad_keepProgressAndSettings_fromAnOlderSaveToTheNextStart()
	{
		using (TestGame oGame = new TestGame()) {
			// Edited in memory only to be written out below; start() then reads it back from the
			// file.
			SaveData oData = DataManager.Instance.savedData;
			completed(2)(oData);
			(oData.m_fMusicVolume, oData.m_iResolutionWidth, oData.m_iResolutionHeight) = (0.5f, 1600, 900);
			using (Stream oStream = File.Create(Path.Combine(oGame.m_sDataFolder, DataManager.Instance.m_sDefaultSaveName))) {
				new BinaryFormatter().Serialize(oStream, new OlderSave { m_oData = oData });
			}

			// the older save: its settings, the default quality, its progress in the menu
			oGame.start();
			// The missing qualityLevel entry leaves quality at 3.
			Assert.Equal((1600, 3, 0.5f), (Screen.width, QualitySettings.GetQualityLevel(), AudioManager.Instance.getVolume("music")));
			Assert.Contains("menuDirector: main > continue", toMenu(oGame));
			Assert.Equal("levelLaurel", element("2").m_oMaterial.name);

			// the quality set to Fast in the options; leaving them saves it all in today's format
			oGame.run("press Down", "wait 0.3", "press Down", "wait 0.3", "press Return", "wait 1", "press Down", "press Down", "press Down", "press Left", "press Left", "press Return", "press Escape", "wait 0.6");
			oGame.start();
			Assert.Equal((1600, 1, 0.5f), (Screen.width, QualitySettings.GetQualityLevel(), AudioManager.Instance.getVolume("music")));
			Assert.Equal(new[] { true, true, false }, DataManager.Instance.savedData.m_aoSinglePlayerLevels.Take(3).Select(o => o.completed));
			Assert.DoesNotContain(AchievementManager.Instance.m_aoValues, o => o.completed);
		}
	}

	[Fact]
	public void fades_markTheLoading_dimThePause_andRaiseEndFadeOnTheBlackScreen()
	{
		using (TestGame oGame = new TestGame()) {
			toMenu(oGame);
			oGame.run("press Return", "wait 1.7", "press Return", "wait 0.8", "hold Return 0.1", "wait 0.5");
			FadeManager oFade = FadeManager.Instance;
			Assert.True(oFade.isFading() && oFade.m_bShowLoadingMark);
			Assert.Contains("scene 2: StateShowLevel", oGame.run("wait 2"));
			Assert.False(oFade.isFading() || oFade.m_bShowLoadingMark);

			// the pause dims the level (3D fade to half black), resuming clears it
			Assert.Contains("scene 2: StatePause", oGame.run("press Return", "wait 1.5", "press Space", "wait 0.4"));
			Assert.True(oFade.m_oQuadRenderer.enabled);
			// The pause fades to half black: alpha 0.5.
			Assert.Equal(0.5f, oFade.m_oQuadRenderer.material.color.a, 2);
			Assert.Contains("scene 2: StatePlay", oGame.run("press Escape", "wait 0.4"));
			Assert.False(oFade.m_oQuadRenderer.enabled);

			// exit to the menu: endFade once the screen is black, before the menu loads
			int iLoadedAtEndFade = -1;
			// Application.loadedLevel is recorded when endFade fires. Still 2 (the level) means it
			// fired on the black screen before the menu scene loaded.
			SceneManager.Instance.endFade += (o, e) => iLoadedAtEndFade = Application.loadedLevel;
			oGame.run("press Space", "wait 0.4", "press Down", "press Down", "press Return", "wait 0.9");
			// 0.9 s after choosing exit the fade has not finished, so endFade has not fired yet.
			Assert.Equal(-1, iLoadedAtEndFade);
			string sOut = oGame.run("wait 0.2");
			Assert.Equal(2, iLoadedAtEndFade);
			Assert.Contains("scene 1: StateMainMenu", sOut);

			// a custom fade through three colours is, three quarters in, halfway from the second to the third (3D and 2D)
			AnimationCurve oLinear = new AnimationCurve();
			oLinear.AddKey(new Keyframe(0f, 0f, 1f, 1f));
			oLinear.AddKey(new Keyframe(1f, 1f, 1f, 1f));
			oGame.run("wait 1.5");
			oFade.fadeScreen(eFadeType.Custom, true, 1f, oLinear, 13f, Color.red, Color.green, Color.blue);
			// With tangents of 1 the curve is linear, so 0.75 s into the 1 s fade is 0.75 of the
			// way through the three colours. That is halfway from green to blue, so blue is 0.5.
			oGame.run("wait 0.75");
			Assert.Equal(0.5f, oFade.m_oQuadRenderer.material.color.b, 2);
			// Same fade with false: the check moves from the quad's material to GUI.color.
			oFade.fadeScreen(eFadeType.Custom, false, 1f, oLinear, 0f, Color.red, Color.green, Color.blue);
			oGame.run("wait 0.75");
			Assert.Equal(0.5f, GUI.color.b, 2);
		}
	}

	[Fact]
	public void credits_afterTheLastLevel_skipToTheClosingShot_thenBackToTheMenu()
	{
		using (TestGame oGame = withSave(completed(74, 74))) {
			toMenu(oGame);
			string sOut = oGame.run("press Return", "wait 1.7", "press Return", "wait 0.8", "press Down", "wait 0.3", "press Down", "wait 0.3", "press Right", "wait 0.3", "press Right", "wait 0.3", "press Right", "wait 0.3", "press Right", "wait 0.3", "screen");
			Assert.Contains("menuDirector: world5 > 75", sOut);
			sOut = oGame.run("hold Return 0.1", "wait 2.5", "press Return", "wait 1.5", "hold Right 13", "wait 5", "screen");
			Assert.Contains("scene 76: StateLevelCompleted", sOut);
			Assert.Equal(CameraManager.Instance.m_oCamera.transform, GameObject.Find("-missionCinematic").transform.parent);

			sOut = oGame.run("press Return", "wait 2.5", "screen");
			Assert.Contains("scene 78: StateCredits", sOut);
			Assert.Null(GameObject.Find("-missionCinematic"));	// let go of on the black screen (endFade), gone with the level
			Transform tCamera = CameraPlay.Instance.transform;
			Vector3 vBefore = tCamera.position;
			oGame.run("press Return", "wait 1");
			Assert.Equal(eCameraPlayState.CreditsEnd, CameraPlay.Instance.m_iState);
			// Moving more than 0.5 units against its forward in 1 s means the closing shot draws
			// the camera away.
			Assert.True(Vector3.Dot(tCamera.position - vBefore, tCamera.forward) < -0.5f);	// drawing away
			Transform tCredits = GameObject.Find("credits1").transform;	// a Billboard: turned round the vertical to the camera
			// Scaling by (1, 0, 1) drops the height, so only the turn round the vertical is
			// compared.
			Assert.Equal(0f, Vector3.Angle(tCredits.forward, Vector3.Scale(tCamera.position - tCredits.position, new Vector3(1f, 0f, 1f))), 1);
			sOut = oGame.run("wait 2", "press Return", "wait 2.5", "screen");	// accept listened to once the closing shot has run
			Assert.Contains("scene 1: StateMainMenu", sOut);
			// Leaving the credits restores normal time.
			Assert.Equal(1f, Time.timeScale);
		}
	}

	[Fact]
	public void guiHelpers_buttonHintPerDevice_mouseOverSelectionAndAnimation_guiAtThe2DCamera()
	{
		using (TestGame oGame = new TestGame()) {
			toMenu(oGame);
			// with the menu camera upside down, Up goes to the entry shown above: the one below
			Transform tCamera = GameObject.Find("CameraMainMenu").transform;
			// A 180° roll shows the menu upside down.
			tCamera.rotation = Quaternion.Euler(0f, 0f, 180f);
			Assert.Contains("menuDirector: main > achievementsButton", oGame.run("wait 0.1", "press Up", "wait 0.3", "screen"));
			tCamera.rotation = Quaternion.identity;
			oGame.run("wait 0.1");
			// Nothing selected, so only the hover can select the options button.
			element("main").m_oSelectedElement = null;	// a page with nothing selected yet
			Assert.Contains("menuDirector: main > optionsButton", click(oGame, "optionsButton") + oGame.run("wait 0.1", "screen"));	// the mouse over it selects it

			// the apply hint shows the button once the pad plays (a stick click, then A enters the options), the key after Return
			oGame.run("press Joystick1Button8", "press Joystick1Button0", "wait 1");
			Assert.Equal("buttonGreen", element("applyHint").m_oMaterial.name);
			oGame.run("press Return", "wait 0.1");
			Assert.Equal("keyReturn", element("applyHint").m_oMaterial.name);

			// the mouse on the apply button grows its graphic, away shrinks it back
			Transform tGraphic = GameObject.Find("buttonApplyResGraphic").transform;
			click(oGame, "buttonApplyRes");
			oGame.run("wait 1");
			// After 1 s of hover the graphic has grown to 1.1; the click at 5, 5 moves the pointer
			// off it.
			Assert.Equal(1.1f, tGraphic.localScale.x, 3);
			oGame.run("click 5 5", "wait 1");
			Assert.Equal(1f, tGraphic.localScale.x, 3);

			// a level's GUI sits in front of the 2D camera
			oGame.run("press Escape", "wait 1", "press Up", "wait 0.3", "press Up", "wait 0.3", "press Return", "wait 1.7", "press Return", "wait 0.8", "press Return", "wait 2.5");
			Camera oCamera2D = CameraManager.Instance.m_oCamera2D;
			// The GUI sits on the 2D camera's forward axis, midway between its near and far clip
			// planes.
			Assert.Equal(oCamera2D.transform.position + oCamera2D.transform.forward * (oCamera2D.nearClipPlane + oCamera2D.farClipPlane) * 0.5f, GameObject.Find("gui").transform.position);
		}
	}

	[Fact]
	public void touchButton_directionFromTheFingerThatStartedInItsZone()
	{
		using (TestGame oGame = new TestGame()) {
			toMenu(oGame);
			TouchButton oButton = new GameObject("touchButton").AddComponent<TouchButton>();
			// The finger must start in the left half of a 1920x1080 screen but may then move
			// anywhere on it.
			oButton.m_oStartRelativeZone = new Rect(0f, 0f, 960f, 1080f);
			oButton.m_oSwipeRelativeZone = new Rect(0f, 0f, 1920f, 1080f);
			// dpi / 2.54 is pixels per cm; at 96 dpi the radius is about 75.6 px.
			float fRadius = 2f * Screen.dpi / 2.54f;	// 2 cm in pixels

			touch(oGame, 1, new Vector2(1500f, 500f), TouchPhase.Began);	// outside the start zone
			Assert.Equal(-1, oButton.m_iFingerID);
			touch(oGame, 2, new Vector2(300f, 500f), TouchPhase.Began);
			Assert.Equal(2, oButton.m_iFingerID);
			touch(oGame, 2, new Vector2(300f + fRadius * 0.5f, 500f), TouchPhase.Moved);
			// Half the radius to the right gives a direction of 0.5: the offset divided by the
			// radius.
			Assert.Equal(0.5f, oButton.direction.x, 3);
			Assert.Equal(0f, oButton.direction.y, 3);
			// Three radii away is past the button: the finger is let go and the direction is zero.
			touch(oGame, 2, new Vector2(300f, 500f - fRadius * 3f), TouchPhase.Moved);	// beyond the button: let go
			Assert.Equal(-1, oButton.m_iFingerID);
			Assert.Equal(Vector2.zero, oButton.direction);
		}
	}

	static void touch(TestGame _oGame, int _iFinger, Vector2 _vPosition, TouchPhase _iPhase)
	{
		Input.SetTouches(new Touch { fingerId = _iFinger, position = _vPosition, phase = _iPhase });
		// The wait lets a frame run so the button reads the touch.
		_oGame.run("wait 0.02");
	}
}
