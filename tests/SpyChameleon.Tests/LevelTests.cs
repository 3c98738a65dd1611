using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static TestGame;

// Levels played through the host's level layout (host/LevelScene.cs) as a player would: the menu's keys to a
// level, then walks of held arrows (4 units a second; Right +x, Up +z) and the colour keys.
public class LevelTests
{
	// frames go by until the output shows _sText (at most _fSeconds)
	static string until(TestGame _oGame, string _sText, float _fSeconds = 4f)
	{
		string sOut = "";
		// Frames of 0.0167 s, 60 to a second: 4 s gives at most 240. All output is returned even
		// when the text never shows, for the caller to assert on.
		for (int i = 0; i < _fSeconds * 60 && !sOut.Contains(_sText); i++) sOut += _oGame.run("wait 0.0167");
		return sOut;
	}

	// from the logo through the menu (intro skipped) to level _iLevel of the world it opens on, chosen with _sKey: the overview starts
	static string toLevel(TestGame _oGame, int _iLevel, string _sKey = "Return")
	{
		string sOut = _oGame.run("wait 2.1", "press Return", "wait 2.5", "press Return", "wait 1.7", "press Return", "wait 0.8");
		// The menu is a grid five wide: level 10 is index 9, one Down and four Right.
		int i = (_iLevel - 1) % Scenes.m_iLevelsPerWorld;
		for (int j = 0; j < i / 5; j++) sOut += _oGame.run("press Down", "wait 0.3");
		for (int j = 0; j < i % 5; j++) sOut += _oGame.run("press Right", "wait 0.3");
		return sOut + _oGame.run("press " + _sKey) + until(_oGame, "StateShowLevel");
	}

	// a game at level _iLevel, the overview skipped and the countdown over: play has just started
	static TestGame playing(int _iLevel = 1, Action<SaveData> _oSave = null)
	{
		TestGame oGame = withSave(_oSave);
		toLevel(oGame, _iLevel);
		// Return skips the overview; the 2 s wait covers the countdown, during which no walking
		// happens.
		oGame.run("press Return", "wait 2");
		return oGame;
	}

	static string walk(TestGame _oGame, string _sWalk)
	{
		// Steps of a walk are separated by "|".
		return _oGame.run(_sWalk.Split('|'));
	}

	static Player player { get { return PlayerManager.Instance.m_aoPlayers[0]; } }
	static SaveData saved { get { return DataManager.Instance.savedData; } }
	static T find<T>(string _sName) where T : Component { return GameObject.Find(_sName).GetComponent<T>(); }

	static void near(float _fX, float _fZ, Vector3 _vActual, float _fTolerance = 0.2f)
	{
		// Only x and z are compared; height is left out.
		Assert.True(Mathf.Abs(_vActual.x - _fX) < _fTolerance && Mathf.Abs(_vActual.z - _fZ) < _fTolerance, $"expected ({_fX}, {_fZ}), was {_vActual}");
	}

	static bool achieved(Component _oMarker)
	{
		// A marker counts as achieved when its material has exactly the achieved colour.
		return _oMarker.GetComponent<MeshRenderer>().material.color == GlobalData.Instance.m_oAchievedColor;
	}

	[Fact]
	public void speedRun_hidesCheckpointLadybugAndFly_showsBeatTime_andSavesOnlyTheTime()
	{
		using (TestGame oGame = withSave(completed(1, 0, 30f))) {	// done before: its ladybug would show
			// The "9" key opens the level in speed-run mode.
			toLevel(oGame, 1, "9");
			Assert.True(GlobalData.Instance.m_bSpeedRunMode);
			Assert.All(new[] { "checkpoint", "fly", "medal" }, s => Assert.Null(GameObject.Find(s)));
			Assert.Contains("ready: beat 13", oGame.run("press Return", "wait 2", "screen"));

			// 12.4 s at 4 units a second is about 50 units, enough to reach the end pad.
			Assert.Contains("scene 2: StateLevelCompleted", oGame.run("hold Right 12.4"));
			SaveDataLevel oLevel = saved.m_aoSinglePlayerLevels[0];
			Assert.Equal(StatePlay.Instance.m_fPlayTimer, oLevel.time);
			// Only the time is saved; no collectible is recorded in a speed run.
			Assert.False(oLevel.miniCollectibles || oLevel.collectibles);
			Assert.Contains("world1 > 1 [levelLaurel]", oGame.run("wait 2", "press Escape", "wait 2.5", "screen"));
			Assert.Contains("menuDirector: main > continue", oGame.run("press Joystick1Button1", "wait 1", "screen"));	// the pad's B leaves the world
		}
	}

	[Fact]
	public void levelIntro_overviewThenReadyGo_acceptSkipsTheOverview_playStartsAfterTheCountdown()
	{
		using (TestGame oGame = withSave(null)) {
			toLevel(oGame, 1);
			Assert.Equal(eCameraPlayState.ShowLevel, CameraPlay.Instance.m_iState);
			Assert.DoesNotContain("StatePlay", oGame.run("hold Right 1", "wait 1.8"));
			// 1 + 1.8 = 2.8 s is still overview; these 0.2 s make the 3.
			Assert.Contains("scene 2: StatePlay", oGame.run("wait 0.2"));	// 3 s of overview
			Assert.Equal(eCameraPlayState.ToPlayer, CameraPlay.Instance.m_iState);
			Assert.Contains("ready: ready?", oGame.run("wait 0.1", "screen"));
			Assert.Equal(("start", "off"), (StatePlay.Instance.m_oReady.m_oCurrentAnimation.m_sName, StatePlay.Instance.m_oGo.m_oCurrentAnimation.m_sName));

			oGame.run("hold Right 1.8");	// no walking during the countdown
			// Still at the start after 1.8 s of held Right, and the play timer has not started.
			near(0f, 0f, player.position);
			Assert.Equal(0f, StatePlay.Instance.m_fPlayTimer);
			oGame.run("wait 0.2", "hold Right 1");
			Assert.Equal("start", StatePlay.Instance.m_oGo.m_oCurrentAnimation.m_sName);
			// After the countdown's last 0.2 s, 1 s of Right moves 4 units.
			near(4f, 0f, player.position);

			// Space pauses, Down selects restart and Return takes it; the level goes back to its
			// overview.
			oGame.run("press Space", "press Down", "press Return");
			until(oGame, "StateShowLevel");
			// Return skips the overview straight into play, the camera heading to the player.
			Assert.Contains("scene 2: StatePlay", oGame.run("press Return"));
			Assert.Equal(eCameraPlayState.ToPlayer, CameraPlay.Instance.m_iState);
		}
	}

	// the overview's end sets the enemies at the countdown's time: one watching the other way faces as its sweep does
	[Fact]
	public void levelIntro_theOverviewsEndSetsAnInvertedWatch_asItsSweep()
	{
		using (TestGame oGame = withSave(null)) {
			toLevel(oGame, 1);
			Enemy oRobot = find<Enemy>("robotStatic");
			oRobot.watchAngle = 30f;
			oRobot.m_bInvertedWatch = true;
			Enemy oInverted = ((GameObject)GameObject.Instantiate(oRobot.gameObject)).GetComponent<Enemy>();
			// Called after the clone is made so the clone is set at the overview's end as well.
			EnemyManager.Instance.initialize();
			Assert.Contains("scene 2: StatePlay", until(oGame, "StatePlay"));
			Assert.InRange(oRobot.transform.forward.x, 0.3f, 1f);
			// The inverted clone's facing mirrors the robot's across x.
			Assert.Equal(-oRobot.transform.forward.x, oInverted.transform.forward.x, 3);
		}
	}

	[Fact]
	public void play_walksChangesColoursCamouflagesShowsTheHud_andTheEndPadCompletesTheLevel()
	{
		using (TestGame oGame = playing()) {
			// the mouse button held walks towards the pointer, put 3 units right of the chameleon
			Vector3 v = CameraManager.Instance.m_oCamera.WorldToViewportPoint(player.position + new Vector3(3f, 0f, 0f));
			oGame.run(FormattableString.Invariant($"click {v.x * Screen.width} {v.y * Screen.height}"), "hold Mouse0 0.5");
			// 0.5 s at 4 units a second gives 2 units, short of the pointer at 3.
			near(2f, 0f, player.position, 0.3f);
			oGame.run("hold Right 2");
			// 2 s more adds 8 units: x 2 + 8 = 10.
			near(10f, 0f, player.position);
			SkinnedMeshRenderer oBody = player.GetComponentInChildren<SkinnedMeshRenderer>();
			// Each key sets its colour; all four count in m_iColorChanges.
			foreach ((string sKey, eColor iColor) in new[] { ("Joystick1Button1", eColor.Red), ("0", eColor.Yellow), ("9", eColor.Blue), ("Return", eColor.Green) }) {
				oGame.run("press " + sKey);
				Assert.True(player.isColor(iColor));
				Assert.StartsWith("chameleon" + iColor, oBody.sharedMaterials[0].name);
				Assert.Equal(iColor != eColor.Green, player.isPlayerVisible());	// on the green corridor
			}
			Assert.Equal(4, StatePlay.Instance.m_iColorChanges);

			// blue on the blue floor the robot watches: camouflaged, not spotted
			Assert.DoesNotContain("Spotted", oGame.run("press 9", "hold Up 1", "wait 0.5"));
			// 1 s of Up gives z 4.
			near(10f, 4f, player.position);
			Assert.False(player.isPlayerVisible());

			string sOut = oGame.run("hold Down 1", "press Return", "screen");
			foreach (string s in new[] { "level: Level 01", "time: " + StatePlay.Instance.m_fPlayTimer.ToString("F2"), "timeToBeat: 20.00", "flies: 1/1", "ladybugsLocked: locked" }) {
				Assert.Contains(s, sOut);
			}
			Assert.DoesNotContain("ladybugs:", sOut);	// no ladybug before the level is completed once
			// From x 10, 10.5 s adds 42 units, onto the end pad.
			Assert.Contains("scene 2: StateLevelCompleted", oGame.run("hold Right 10.5"));
		}
	}

	[Fact]
	public void collect_flyAndLadybug_countInTheHud_andLightTheirMarkers()
	{
		using (TestGame oGame = playing(1, completed(1))) {
			string sOut = oGame.run("screen");
			Assert.Contains("flies: 0/1", sOut);
			Assert.Contains("ladybugs: 0/1", sOut);
			Assert.DoesNotContain("ladybugsLocked", sOut);
			StatePlay oPlay = StatePlay.Instance;
			// The time marker is lit from the start; flies and ladybugs only once collected.
			Assert.Equal(new[] { false, false, true }, new[] { oPlay.m_oGUIFlies, oPlay.m_oGUILadybugs, oPlay.m_oGUITime }.Select(achieved));

			// 1.2 s of Right, x 4.8, passes the fly and the ladybug's medal.
			sOut = oGame.run("hold Right 1.2", "screen");
			Assert.Contains("flies: 1/1", sOut);
			Assert.Contains("ladybugs: 1/1", sOut);
			Assert.Null(GameObject.Find("fly"));
			Assert.Null(GameObject.Find("medal"));
			Assert.True(achieved(oPlay.m_oGUIFlies) && achieved(oPlay.m_oGUILadybugs));
		}
	}

	// each watcher, from the start pad (the fly enemy is eaten instead)
	[Theory]
	[InlineData("hold Right 2.5|hold Up 1", eCinematic.SpottedRobot)]	// into the robot's cone
	[InlineData("hold Right 4|hold Up 1.1", eCinematic.SpottedMouse)]	// into the mouse's cone
	[InlineData("hold Right 4|press 9|hold Up 1.25", eCinematic.SpottedMouse)]	// camouflaged, in the mouse's way: touched
	[InlineData("hold Right 5.5|hold Up 1", eCinematic.SpottedFish)]	// against the aquarium: the fish turns and sees
	[InlineData("hold Right 5.5|hold Down 1.5|press 9", eCinematic.SpottedCameras)]	// blue on the camera's green floor
	[InlineData("hold Right 2.5|hold Down 0.8", null)]	// into the fly enemy
	public void spotted_byEachWatcherOrByTouch_playsItsCinematic_butAFlyIsEaten(string _sWalk, eCinematic? _iCinematic)
	{
		using (TestGame oGame = playing()) {
			string sOut = walk(oGame, _sWalk) + until(oGame, "StateSpotted", 3f);
			Animator[] aoCinematics = CinematicManager.Instance.m_aoCinematics;
			if (_iCinematic == null) {
				Assert.DoesNotContain("Spotted", sOut);
				Assert.True(saved.m_iFliesEaten > 0 && StatePlay.Instance.m_iFliesEaten > 0);
				Assert.All(aoCinematics, o => Assert.Equal(0, o.GetInteger("state")));
				return;
			}
			Assert.Contains("scene 2: StateSpotted", sOut);
			// Six cinematics: only the one matching the watcher has "state" 1.
			Assert.Equal(Enumerable.Range(0, 6).Select(i => i == (int)_iCinematic ? 1 : 0), aoCinematics.Select(o => o.GetInteger("state")));
			// Both the total and the level's count of times spotted go up by one.
			Assert.Equal((1, 1), (saved.m_iTimesSpotted, saved.m_aoSinglePlayerLevels[0].spotted));
		}
	}

	// the cones are drawn each frame, this level's without borders and one of no angle beside the camera, which still spots
	[Fact]
	public void spotted_byTheCamera_besideAConeOfNoAngle()
	{
		using (TestGame oGame = playing()) {
			SightCone oLine = new GameObject("line").AddComponent<SightCone>();
			oLine.transform.parent = GameObject.Find("securityCamerasManager").transform;
			oLine.sightAngle = 0f;
			// Reinitialised so the added cone of angle 0 is among the cameras; it must not stop
			// the real camera spotting.
			LevelManager.Instance.initializeSecurityCameras();
			Assert.Contains("scene 2: StateSpotted", walk(oGame, "hold Right 5.5|hold Down 1.5|press 9") + until(oGame, "StateSpotted", 3f));
			Assert.Equal(1, CinematicManager.Instance.m_aoCinematics[(int)eCinematic.SpottedCameras].GetInteger("state"));
		}
	}

	[Fact]
	public void afterSpotted_quickRetry_tryAgainFromTheCheckpoint_restartByClick_exitToTheMenu()
	{
		using (TestGame oGame = playing()) {
			// before the checkpoint a quick retry starts the level again, its fly back
			oGame.run("hold Right 2.5", "hold Up 1");
			// The 0.4 s wait comes before Return takes the quick retry.
			Assert.Contains("scene 2: StatePlay", until(oGame, "StateSpotted") + oGame.run("wait 0.4", "press Return"));
			near(0f, 0f, player.position);
			Assert.Contains("flies: 0/1", oGame.run("screen"));
			Assert.NotNull(GameObject.Find("fly"));

			// past it, TRY AGAIN (selected) puts the player back on the checkpoint
			oGame.run("hold Right 4", "hold Up 1.1");
			until(oGame, "StateSpotted");
			Assert.Contains("tryAgain", oGame.run("wait 1", "screen"));
			Assert.Contains("scene 2: StatePlay", oGame.run("press Return"));
			// Right 4 passed the checkpoint; the player comes back at x 13.
			near(13f, 0f, player.position);

			// RESTART, clicked on the panel the cinematic leaves free
			oGame.run("hold Right 0.75", "hold Up 1.1");
			until(oGame, "StateSpotted");
			// Which panel is free depends on whether the upper director is shown.
			int iY = StateSpotted.Instance.m_oDirectorUp.gameObject.activeSelf ? 790 : 290;
			Assert.Contains("scene 2: StateShowLevel", oGame.run("wait 1", "click 960 " + iY) + until(oGame, "StateShowLevel"));

			// EXIT TO MENU: the level selected there
			oGame.run("press Return", "wait 2", "hold Right 2.5", "hold Up 1");
			until(oGame, "StateSpotted");
			// Two Rights move to the third option, exit to the menu.
			oGame.run("wait 1", "press Right", "press Right", "press Return");
			until(oGame, "StateMainMenu");
			Assert.Contains("world1 > 1", oGame.run("wait 1", "screen"));
			// One for each of the four times spotted in this test.
			Assert.Equal(4, saved.m_aoSinglePlayerLevels[0].spotted);
		}
	}

	// past the checkpoint: the crate pushed, the mutation, door and wall switches stepped on, hidden in the box,
	// spotted moving in it by the fish; TRY AGAIN undoes all of it
	[Fact]
	public void checkpoint_activates_andTryAgainRollsBackPlayerBoxTriggersPathsRatAndCrate()
	{
		using (TestGame oGame = playing()) {
			// x 14 activates checkpoint 0.
			oGame.run("hold Right 3.5");
			Assert.Equal(0, CheckpointManager.Instance.m_iCurrentCheckpoint);
			Rat oRat = find<Rat>("ratWalker");
			Transform oWall = GameObject.Find("movingWall").transform, oCrate = GameObject.Find("crate").transform;
			walk(oGame, "hold Down 1|hold Right 0.5|hold Up 1|hold Right 3|hold Down 3|hold Right 1.1|hold Up 0.375|hold Right 0.75");
			Assert.True(oRat.m_bMutated);
			Assert.True(find<AnimatedDoor>("door").m_bON);
			Assert.False(oWall.GetComponent<PathFollower>().m_bManualUpdate);
			Assert.True(oCrate.position.z < -6f);
			oGame.run("hold Up 1", "hold Left 1.875", "hold Up 1", "wait 0.6");
			Assert.Equal(ePlayerState.HiddenInBox, player.m_iState);
			Assert.Contains("scene 2: StateSpotted", oGame.run("hold Left 3") + until(oGame, "StateSpotted"));
			Assert.Equal(1, CinematicManager.Instance.m_aoCinematics[(int)eCinematic.SpottedFish].GetInteger("state"));

			oGame.run("wait 1", "press Return");
			// The checkpoint's time is private, so it is read by reflection.
			float fCheckpointTime = (float)typeof(CheckpointManager).GetField("m_fCheckpointTime", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(CheckpointManager.Instance);
			near(13f, 0f, player.position);
			Assert.Equal(ePlayerState.Normal, player.m_iState);
			Assert.True(player.gameObject.isVisible());
			Assert.Equal((int)eBoxAnimations.RunIn, find<Animator>("box").GetInteger("state"));
			Assert.False(oRat.m_bMutated);
			Assert.True(oRat.m_oMouseRenderer.isVisible() && !oRat.m_oRatRenderer.isVisible());
			Assert.False(find<AnimatedDoor>("door").m_bON);
			Assert.True(find<Animation>("door").IsPlaying("Close"));
			Assert.True(oWall.GetComponent<PathFollower>().m_bManualUpdate);
			near(35.5f, 3f, oWall.position);
			// The crate goes back exactly, within 0.01.
			near(28f, -3.5f, oCrate.position, 0.01f);
			// The door switch's trigger count goes back to 0, so it can play again.
			Assert.Equal(0, find<Transform>("doorSwitch").Find("buttonTrigger").GetComponent<Trigger>().m_iPlayTimes);
			// The rat's path position is rebuilt from the checkpoint time: at 3.1 s, 3.1 × 3 / 8 =
			// 1.1625, so 0.1625 of a loop.
			Assert.InRange(Mathf.Abs(Mathf.Repeat(fCheckpointTime * 3f / 8f, 1f) - oRat.GetComponent<PathFollower>().getPercentage()), 0f, 0.02f);	// 3 a second, 8 a loop

			// the timeline floor (green 2 s, blue 2 s) goes on from the checkpoint's time (3.1 s), not from the play time's
			ColoredObject oTimeline = find<ColoredObject>("floor7A");
			oGame.run("wait 0.5");
			Assert.True(Mathf.Repeat(StatePlay.Instance.m_fPlayTimer, 4f) < 2f);	// green by the play time
			// 3.1 + 0.5 = 3.6 s on the floor's own clock, in its blue half.
			Assert.Equal(eColor.Blue, oTimeline.m_iColor);
			oGame.run("wait 1");
			// 4.6 s wraps to 0.6: green again.
			Assert.Equal(eColor.Green, oTimeline.m_iColor);
		}
	}

	// level 1 done before with its flies in time, without its ladybug
	[Fact]
	public void pause_showsTheMissions_freezesPlay_resumes_restarts_andExitsToTheMenu()
	{
		using (TestGame oGame = playing(1, completed(1, 1))) {
			oGame.run("hold Right 1");
			string sOut = oGame.run("press Space", "screen");
			foreach (string s in new[] { "scene 2: StatePause", "pause: resume [button]", "missionLadybugs/label: ladybug", "timeToBeat: 20.00" }) {
				Assert.Contains(s, sOut);
			}
			Assert.DoesNotContain("ladybugsLocked", sOut);
			StatePause oPause = StatePause.Instance;
			// Flies and time are done, the ladybug is not.
			Assert.Equal(new[] { true, false, true }, new[] { oPause.m_oBool1, oPause.m_oBool2, oPause.m_oBool3 }.Select(achieved));
			(Vector3, float) oWhere = (player.position, StatePlay.Instance.m_fPlayTimer);
			oGame.run("hold Right 1");
			// Paused, held Right moves nothing and the timer stands still, compared exactly.
			Assert.Equal(oWhere, (player.position, StatePlay.Instance.m_fPlayTimer));

			Assert.Contains("scene 2: StatePlay", oGame.run("press Return"));
			Assert.Contains("scene 2: StatePause", sOut = oGame.run("press Escape", "press Escape"));	// Escape pauses when released, and resumes
			// Line endings are made alike before the check.
			Assert.EndsWith("scene 2: StatePlay\n", sOut.Replace("\r", ""));
			// A click at y 640 resumes; at y 540, below, it restarts.
			Assert.Contains("scene 2: StatePlay", oGame.run("press Space", "click 960 640"));
			Assert.Contains("scene 2: StateShowLevel", oGame.run("press Space", "click 960 540") + until(oGame, "StateShowLevel"));
			// Two Downs select exit to the menu.
			oGame.run("press Return", "wait 2", "press Space", "press Down", "press Down", "press Return");
			Assert.Contains("scene 1: StateMainMenu", until(oGame, "StateMainMenu"));
			Assert.Contains("world1 > 1", oGame.run("wait 1", "screen"));
		}
	}

	// level 1 three times: first (late, with its fly), restarted (faster, with the ladybug now shown), next level
	[Fact]
	public void levelCompleted_savesResultsWithNewBadges_thenRestartNextLevelAndMenu()
	{
		using (TestGame oGame = playing()) {
			string sOut = oGame.run("wait 0.5", "hold Right 12.5", "wait 2", "screen");
			foreach (string s in new[] { "scene 2: StateLevelCompleted", "levelNumber: 01", "timeToBeat: 20.00", "ladybugUnlocked: LADYBUG UNLOCKED", "newCompleted: NEW", "new1: NEW", "new2: NEW" }) {
				Assert.Contains(s, sOut);
			}
			// No ladybug was shown on the first run, so there is no third badge.
			Assert.DoesNotContain("new3", sOut);
			Assert.DoesNotContain("newBestTime", sOut);
			SaveDataLevel oLevel = saved.m_aoSinglePlayerLevels[0];
			float fFirst = StatePlay.Instance.m_fPlayTimer;
			Assert.Contains("time: " + fFirst.ToString("F2"), sOut);
			Assert.Equal((true, fFirst, true, 1, false), (oLevel.completed, oLevel.time, oLevel.miniCollectibles, oLevel.miniFlies, oLevel.collectibles));

			// On the completed screen the "0" key restarts the level.
			Assert.Contains("scene 2: StateShowLevel", oGame.run("press 0") + until(oGame, "StateShowLevel"));
			// The ladybug's medal only shows once the level has been completed.
			Assert.NotNull(GameObject.Find("medal"));
			sOut = oGame.run("press Return", "wait 2", "hold Right 12.4", "wait 2", "screen");
			// 12.4 s of walking without the 0.5 s wait beats the first time.
			Assert.Contains("newBestTime: NEW", sOut);
			Assert.Contains("new3: NEW", sOut);
			Assert.DoesNotContain("newCompleted", sOut);
			Assert.Contains("timeBest: " + StatePlay.Instance.m_fPlayTimer.ToString("F2"), sOut);
			Assert.True(oLevel.time < fFirst && oLevel.collectibles && oLevel.ladybugs == 1);

			// Return goes on to level 2, one scene further.
			Assert.Contains("scene 3: StateShowLevel", oGame.run("press Return") + until(oGame, "StateShowLevel"));
			oGame.run("press Return", "wait 2", "hold Right 12.4", "wait 2", "press Escape");
			until(oGame, "StateMainMenu");
			Assert.Contains("world1 > 2", oGame.run("wait 1", "screen"));
			Assert.True(saved.m_aoSinglePlayerLevels[1].completed);
		}
	}

	// a world's last level, the ones before it done with their flies (level 75 to the credits: MenuTests.credits_...)
	[Fact]
	public void worldsLastLevel_playsTheMissionCinematic_thenOpensTheNextLevelInTheMenu()
	{
		using (TestGame oGame = playing(15, completed(14, 14))) {
			oGame.run("hold Right 12.5", "wait 1");
			GameObject oMission = GameObject.Find("-missionCinematic");
			Assert.Same(CameraManager.Instance.m_oCamera.transform, oMission.transform.parent);
			Assert.True(oMission.GetComponent<Animation>().IsPlaying("start"));
			// Presses during the cinematic change no scene.
			Assert.DoesNotContain("scene", oGame.run("press Return", "wait 3"));	// not during the cinematic
			Assert.Contains("scene 1: StateMainMenu", oGame.run("press Return") + until(oGame, "scene 1: StateMainMenu"));
			Assert.Contains("world2 > 16", oGame.run("wait 1", "screen"));
		}
	}

	// level 10 (levels 1..9 done, two with their flies)
	[Fact]
	public void achievements_fishDisturberAtOnce_othersOnLeavingAndAtTheEnd_savedWithTheirPopUp()
	{
		using (TestGame oGame = playing(10, completed(9, 2))) {
			Func<eAchievement, bool> has = e => AchievementManager.Instance.m_aoValues[(int)e].completed;
			GUIAnimationSimple oPopup = AchievementManager.Instance.m_oUnlockPopup;
			// the fly enemy eaten; then the fish disturbed 25 times, blue on its blue floor
			oGame.run("hold Right 2.5", "hold Down 0.8", "hold Up 0.8", "hold Right 3", "press 9", "hold Up 1");
			Fish oFish = find<Fish>("fish");
			// At most 40 rounds; it stops at 24 so that the 25th disturbance is checked on its
			// own.
			for (int i = 0; i < 40 && oFish.m_iDisturbedTimes < 24; i++) oGame.run("hold Down 0.3", "hold Up 0.4");
			Assert.Equal(24, oFish.m_iDisturbedTimes);
			Assert.False(has(eAchievement.FishDisturber));
			oGame.run("hold Down 0.3", "hold Up 0.4");
			Assert.Equal(25, oFish.m_iDisturbedTimes);
			Assert.True(has(eAchievement.FishDisturber) && oPopup.m_bActive);
			Assert.False(has(eAchievement.CaloriesBalance));
			oGame.run("wait 3.1");
			// 3.1 s is past the popup's 3 s.
			Assert.False(oPopup.m_bActive);	// shown for 3 s

			// leaving the level checks the others and saves: more kcals eaten than burnt
			oGame.run("press Space", "press Down", "press Down", "press Return");
			until(oGame, "StateMainMenu");
			// CaloriesBalance is checked only on leaving the level.
			Assert.True(has(eAchievement.CaloriesBalance) && oPopup.m_bActive);

			// level 10 again (selected in the menu) to its end without a colour change
			oGame.run("wait 1", "press Return");
			until(oGame, "StateShowLevel");
			Assert.False(has(eAchievement.Level10NoColor));
			oGame.run("press Return", "wait 2", "hold Right 12.5");
			Assert.True(has(eAchievement.Level10NoColor));

			oGame.start();
			// Still completed after the game starts again, so they were saved.
			Assert.True(new[] { eAchievement.FishDisturber, eAchievement.CaloriesBalance, eAchievement.Level10NoColor }.All(has));
		}
	}

	// the box above section 4
	[Fact]
	public void box_hidesThePlayer_movesWithIt_andAColourKeyJumpsOut()
	{
		using (TestGame oGame = playing()) {
			// Right 7 and Up 1 end at (28, 4), at the box.
			oGame.run("hold Right 7", "hold Up 1", "wait 0.6");
			Assert.Equal(ePlayerState.HiddenInBox, player.m_iState);
			Assert.False(player.gameObject.isVisible());
			Assert.Equal(1, saved.m_iBoxesUsed);
			Transform oBox = GameObject.Find("box").transform;
			oGame.run("hold Right 1");
			near(30f, 4f, player.position);
			near(30f, 4f, oBox.position);

			oGame.run("press 9", "wait 0.6");
			Assert.Equal(ePlayerState.Normal, player.m_iState);
			Assert.True(player.gameObject.isVisible() && player.isColor(eColor.Blue));
			// Jumping out lands 1 unit right of the box, which stays.
			near(31f, 4f, player.position);
			near(30f, 4f, oBox.position);
		}
	}

	// the crate below section 4
	[Fact]
	public void pushZone_pushesTheCrateWhileWalkingIntoIt_untilItsMovingZoneEnds()
	{
		using (TestGame oGame = playing()) {
			Transform oCrate = GameObject.Find("crate").transform;
			oGame.run("hold Right 7", "hold Down 1.5");
			Assert.Equal(ePlayerState.MovingObject, player.m_iState);
			float fZ = oCrate.position.z;
			oGame.run("hold Down 1");
			// 1 s at 0.3 × 4 = 1.2 units.
			Assert.InRange(fZ - oCrate.position.z, 1.15f, 1.25f);	// at 0.3 of the walking speed
			near(28f, oCrate.position.z + 1.2f, player.position);
			oGame.run("hold Down 5");
			// 5 s would push 6 units more; the crate stops at z -8.
			near(28f, -8f, oCrate.position, 0.05f);	// the zone ends there
			oGame.run("hold Up 0.5");
			Assert.Equal(ePlayerState.Normal, player.m_iState);
			near(28f, -8f, oCrate.position, 0.05f);
		}
	}

	// the switches at z -4 (door, wall, console needing the key and green, panel), the key between the last two
	[Fact]
	public void switches_openTheDoor_startTheWall_turnTheConsoleWithKeyAndGreen_andThePanel_nextToTheTimelineFloor()
	{
		using (TestGame oGame = playing()) {
			Animation oDoor = find<Animation>("door");
			Transform oWall = GameObject.Find("movingWall").transform;
			MeshRenderer oConsole = find<MeshRenderer>("console");
			ColoredObject oPanel = find<ColoredObject>("floor6A");
			Func<string> console = () => oConsole.sharedMaterials[1].name + " " + oConsole.sharedMaterials[2].name;
			// 8.125 s is x 32.5 and Down 1 is z -4, the door switch; each 0.75 s after it is 3
			// units, the next switch.
			oGame.run("hold Right 8.125", "hold Down 1");
			Assert.True(oDoor.IsPlaying("Open"));
			oGame.run("hold Right 0.75", "wait 1");
			Assert.True(oWall.position.z > 3.5f);
			oGame.run("hold Right 0.75");
			Assert.Equal("consoleScreenOff consoleLightOff", console());	// without the key
			Assert.Equal(eColor.Blue, oPanel.m_iColor);
			oGame.run("hold Right 0.75");
			Assert.True(player.GetComponent<ItemPicker>().has("key"));
			Assert.Equal(eColor.Green, oPanel.m_iColor);
			oGame.run("press 0", "hold Left 0.75");
			Assert.Equal("consoleScreenOff consoleLightOff", console());	// not green
			// Return turns green; stepping off and back on the console's switch turns it on, and
			// again turns it off.
			oGame.run("press Return", "hold Up 0.5", "hold Down 0.5");
			Assert.Equal("consoleScreenOn consoleLightOn", console());
			oGame.run("hold Up 0.5", "hold Down 0.5");
			Assert.Equal("consoleScreenOff consoleLightOff", console());
			oGame.run("hold Right 0.75");
			Assert.Equal(eColor.Blue, oPanel.m_iColor);

			// the timeline floor: green for 2 s of play time, blue for 2 s (checked away from the changes)
			ColoredObject oTimeline = find<ColoredObject>("floor7A");
			for (int i = 0; i < 8; i++) {
				float fPhase = Mathf.Repeat(StatePlay.Instance.m_fPlayTimer, 4f);
				// Only times more than 0.1 s from a change at 0, 2 or 4 s are checked.
				if (Mathf.Abs(fPhase % 2f - 1f) < 0.9f) Assert.Equal(fPhase < 2f ? eColor.Green : eColor.Blue, oTimeline.m_iColor);
				oGame.run("wait 0.5");
			}
		}
	}

	// a carried item keeps its name, though it ends in letters of "(Clone)": the console's switch finds it
	[Fact]
	public void switches_theConsoleTakesAKeyNamedEndingInLettersOfClone()
	{
		using (TestGame oGame = playing()) {
			find<PickableItem>("keyPickable").m_oPrefab.name = "keycardBlue";
			// x 32.5, z -4, then Right to x 40 and back 1.5 to the console at x 38.5.
			oGame.run("hold Right 8.125", "hold Down 1", "hold Right 1.875", "hold Left 0.375");
			Assert.Equal("consoleScreenOn", find<MeshRenderer>("console").sharedMaterials[1].name);
		}
	}

	// the switch below the mouse's loop
	[Fact]
	public void mutationSwitch_turnsTheMouseIntoASlowerRatThatSpots_andTryAgainTurnsItBack()
	{
		using (TestGame oGame = playing()) {
			Rat oRat = find<Rat>("ratWalker");
			PathFollower oPath = oRat.GetComponent<PathFollower>();
			// x 16, z -4: the mutation switch.
			oGame.run("hold Right 4", "hold Down 1");
			Assert.True(oRat.m_bMutated);
			Assert.Equal(1, saved.m_iMutationSwitchHits);
			oGame.run("wait 0.8");
			Assert.True(oRat.m_oRatRenderer.isVisible() && !oRat.m_oMouseRenderer.isVisible());
			// Half the mouse's speed of 3.
			Assert.Equal(1.5f, oPath.speed);
			Assert.NotNull(GameObject.Find("ratParticles(Clone)"));

			// ahead of it on its way, out of its reach
			Assert.Contains("scene 2: StateSpotted", oGame.run("hold Right 0.875", "hold Up 2.25") + until(oGame, "StateSpotted"));
			Assert.Equal(1, CinematicManager.Instance.m_aoCinematics[(int)eCinematic.SpottedRat].GetInteger("state"));
			oGame.run("wait 1", "press Return");
			Assert.False(oRat.m_bMutated);
			Assert.True(oRat.m_oMouseRenderer.isVisible() && !oRat.m_oRatRenderer.isVisible());
			Assert.Equal(3f, oPath.speed);
		}
	}

	// the aquarium above section 3, touched blue (camouflaged on its blue floor) from below, then from the left
	[Fact]
	public void fishDisturbed_turnsToThePlayerAndBack_andPushesTheAquariumAwayFromThem()
	{
		using (TestGame oGame = playing()) {
			Fish oFish = find<Fish>("fish");
			Animation oAquarium = find<Animation>("aquarium");
			// x 22, Up to z 3.6 against the aquarium.
			string sOut = oGame.run("hold Right 5.5", "press 9", "hold Up 0.9");
			Assert.Equal((1, 1), (oFish.m_iDisturbedTimes, saved.m_iFishesDisturbed));
			Assert.True(oAquarium.IsPlaying("Push00"));
			sOut += oGame.run("wait 0.3");
			// The fish turns towards the player below, then back.
			Assert.True(oFish.transform.forward.z < -0.9f);
			sOut += oGame.run("wait 1");
			Assert.True(oFish.transform.forward.z > 0.8f);

			// Down to z 1.6, Left to x 19, Up to z 4.6, then Right to x 20.8 against its left
			// side.
			sOut += oGame.run("hold Down 0.5", "hold Left 0.75", "hold Up 0.75", "hold Right 0.45");
			Assert.Equal(2, oFish.m_iDisturbedTimes);
			Assert.True(oAquarium.IsPlaying("Push02"));
			sOut += oGame.run("wait 0.3");
			Assert.True(oFish.transform.forward.x < -0.9f);
			Assert.DoesNotContain("Spotted", sOut);
		}
	}

	// the mouse's path, a closed Catmull-Rom spline through (14, 0, 5) and (18, 0, 5)
	[Fact]
	public void pathFollower_takesTheMouseBackAndForthAlongItsPath_atItsSpeed()
	{
		using (TestGame oGame = playing()) {
			PathFollower oPath = find<PathFollower>("ratWalker");
			float fStart = oPath.getPercentage();
			float fMin = 99f, fMax = -99f;
			for (int i = 0; i < 40; i++) {
				oGame.run("wait 0.0667");
				Vector3 v = oPath.transform.position;
				Assert.InRange(v.z, 4.99f, 5.01f);
				fMin = Mathf.Min(fMin, v.x);
				fMax = Mathf.Max(fMax, v.x);
			}
			Assert.InRange(fMin, 13.95f, 14.05f);
			Assert.InRange(fMax, 17.95f, 18.05f);
			// 40 × 0.0667 = 2.67 s, and 2.67 × 3 = 8 units, one loop.
			Assert.InRange(Mathf.Repeat(oPath.getPercentage() - fStart, 1f), 0f, 0.02f);	// 2.67 s: a loop of 8 at 3 a second
		}
	}
}
