using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The menu jobs played through the host's scenes with typed keys, waits and clicks
public class MenuJobTests
{
	// a game whose save (written by the game's own DataManager) holds what _oSet put in it, started afresh
	static TestGame withSave(Action<SaveData> _oSet)
	{
		TestGame oGame = new TestGame();
		_oSet(DataManager.Instance.savedData);
		DataManager.Instance.save();
		oGame.start();
		return oGame;
	}

	// levels 1.._iLevels completed in _fTime, the first _iFlyLevels with all their flies
	static Action<SaveData> completed(int _iLevels, int _iFlyLevels = 0, float _fTime = 10f)
	{
		return o => {
			for (int i = 0; i < _iLevels; i++) {
				SaveDataLevel oLevel = o.m_aoSinglePlayerLevels[i];
				oLevel.completed = true;
				oLevel.time = _fTime;
				oLevel.miniCollectibles = i < _iFlyLevels;
			}
		};
	}

	// the logo accepted once it listens, then the menu faded in
	static string toMenu(TestGame _oGame)
	{
		return _oGame.run("wait 2.1", "press Return", "wait 2.5", "screen");
	}

	static GUIElement element(string _sName)
	{
		return GameObject.Find(_sName).GetComponent<GUIElement>();
	}

	// a left click on the object, where the main camera shows it
	static string click(TestGame _oGame, string _sName)
	{
		Vector3 v = CameraManager.Instance.m_oCamera.WorldToViewportPoint(GameObject.Find(_sName).transform.position);
		return _oGame.run(FormattableString.Invariant($"click {v.x * Screen.width} {v.y * Screen.height}"));
	}

	[Fact]
	public void start_appliesSavedSettings_thenLogo_thenMenuOnAcceptOrAfterItsTime()
	{
		using (TestGame oGame = withSave(o => { o.m_iResolutionWidth = 1280; o.m_iResolutionHeight = 720; o.m_iQualityLevel = 1; o.m_fMusicVolume = 0.3f; o.m_fSoundVolume = 0.4f; })) {
			Assert.Equal((1280, 720, false), (Screen.width, Screen.height, Screen.fullScreen));
			Assert.Equal(1, QualitySettings.GetQualityLevel());
			Assert.Equal((0.3f, 0.4f), (AudioManager.Instance.getVolume("music"), AudioManager.Instance.getVolume("sound")));

			string sOut = oGame.run("wait 0.1", "screen", "press Return", "wait 2");
			Assert.Contains("title: SPY CHAMELEON", sOut);
			Assert.Contains("scene 0: StateLogo", sOut);
			Assert.DoesNotContain("scene 1", sOut);	// too early to accept
			sOut = oGame.run("press Return", "wait 2.5", "screen");
			Assert.Contains("scene 1: StateMainMenu", sOut);
			Assert.Contains("menuDirector: main > start", sOut);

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
			string sOut = oGame.run("press Return", "wait 1.7", "press Return", "wait 0.8", "screen");	// the intro skipped
			Assert.Contains("menuDirector: world1 > 1 [levelLaurel]", sOut);
			Assert.Contains("1/number: 01", sOut);
			Assert.Contains("lockedText: 4 more levels to UNLOCK", sOut);
			Assert.Equal(new[] { "levelLaurel", "levelCompleted", "levelCompleted", "levelNormal" }, new[] { "1", "2", "3", "4" }.Select(s => element(s).m_oMaterial.name));
			string[] Stars(string s) => GameObject.Find(s).GetComponentsInChildren<GUIElement>().Skip(1).Select(o => o.name).ToArray();
			Assert.Equal(new[] { "miniCollectible(Clone)", "timeBeat(Clone)" }, Stars("1"));
			Assert.Equal(new[] { "miniCollectible(Clone)" }, Stars("2"));
			Assert.Equal(new[] { "timeBeat(Clone)", "collectible(Clone)" }, Stars("3"));

			// down from 1 reaches 6, not the locked 11; the keyboard's accept plays it
			Assert.Contains("world1 > 6 [levelNormal]", oGame.run("press Down", "wait 0.3", "press Down", "wait 0.3", "screen"));
			Assert.Contains("scene 7: StateShowLevel", oGame.run("hold Return 0.1", "wait 2.5"));
			Assert.False(GlobalData.Instance.m_bStartPad);

			// back from the pause to the level in the menu: the pad's accept, then two clicks on level 7
			string[] asBack = { "press Return", "wait 1.5", "press Space", "wait 0.5", "press Down", "press Down", "press Return", "wait 2.5" };
			Assert.Contains("scene 1: StateMainMenu", oGame.run(asBack));
			Assert.Contains("scene 7: StateShowLevel", oGame.run("press Joystick1Button0", "wait 2.5"));
			Assert.True(GlobalData.Instance.m_bStartPad);
			oGame.run(asBack);
			click(oGame, "7");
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
			o.m_aoSinglePlayerLevels[40].spotted = 7;
		};
		using (TestGame oGame = withSave(oAll)) {
			toMenu(oGame);
			string sOut = oGame.run("press Down", "wait 0.3", "press Return", "wait 1", "screen");
			Assert.Contains("menuDirector: achievements > achievementsTable > achievement0", sOut);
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
			File.WriteAllText("/tmp/dbg5.txt", sOut);
			Assert.Contains("musicSlider/label: 80%", sOut);
			Assert.Contains("soundSlider/label: 60%", sOut);
			Assert.Equal((0.8f, 0.6f), (AudioManager.Instance.getVolume("music"), AudioManager.Instance.getVolume("sound")));

			// full screen on (only at the native resolution; the resolution can't change then), and off again
			sOut = oGame.run("press Down", "press Right", "screen");
			File.AppendAllText("/tmp/dbg5.txt", "----\n" + sOut);
			Assert.Contains("fullScreen/label: YES", sOut);
			Assert.True(Screen.fullScreen);
			Assert.False(GameObject.Find("resolution").GetComponent<GUIElement>().m_bEnableSelection);
			sOut = oGame.run("press Right", "press Down", "press Left", "screen");
			File.AppendAllText("/tmp/dbg5.txt", "----\n" + sOut);
			Assert.Contains("resolution/label: 1600x900", sOut);
			Assert.Equal(1920, Screen.width);
			click(oGame, "buttonApplyRes");
			Assert.Equal((1600, 900, false), (Screen.width, Screen.height, Screen.fullScreen));
			Assert.False(element("fullScreen").m_bEnableSelection);

			sOut = oGame.run("press Down", "press Right", "press Return", "screen");
			File.AppendAllText("/tmp/dbg5.txt", "----\n" + sOut);
			Assert.Contains("quality/label: Good", sOut);
			Assert.Equal(3, QualitySettings.GetQualityLevel());

			string sSave = Path.Combine(oGame.m_sDataFolder, DataManager.Instance.m_sDefaultSaveName);
			Assert.False(File.Exists(sSave));
			Assert.Contains("menuDirector: main", oGame.run("press Escape", "wait 1", "screen"));
			Assert.True(File.Exists(sSave));
			oGame.start();
			Assert.Equal((1600, 900, 3, 0.8f, 0.6f), (Screen.width, Screen.height, QualitySettings.GetQualityLevel(), AudioManager.Instance.getVolume("music"), AudioManager.Instance.getVolume("sound")));
		}
	}
}
