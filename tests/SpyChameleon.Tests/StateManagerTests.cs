/*
 * Drives StateManager's stack with two logging states and reads the order of their callbacks from
 * one shared log. log() drains it after each step, so each assertion sees only the entries from
 * the last call. Engine is reset first, and the manager and states are built on new GameObjects.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StateManagerTests
{
	public class LoggedState : GameState
	{
		/// <summary>
		/// Static, so every LoggedState writes to the same list; entries stay there until log()
		/// drains them.
		/// </summary>
		public static List<string> s_asLog = new List<string>();
		public override void onPush() { s_asLog.Add(name + ".push"); }
		public override void activate() { s_asLog.Add(name + ".activate"); }
		public override void deactivate() { s_asLog.Add(name + ".deactivate"); }
		public override void onPop() { s_asLog.Add(name + ".pop"); }
		public override void onClear() { s_asLog.Add(name + ".clear"); }
	}

	static LoggedState state(string _sName, eApplicationState _iState)
	{
		LoggedState oState = new GameObject(_sName).AddComponent<LoggedState>();
		oState.m_iApplicationState = _iState;
		return oState;
	}

	static string log()
	{
		string sLog = string.Join(" ", LoggedState.s_asLog);
		LoggedState.s_asLog.Clear();
		return sLog;
	}

	[Fact]
	public void pushPopClear_activateInOrder_andPlayingFollowsTheTopState()
	{
		Engine.Reset();
		StateManager.m_bBaseInitialization = true; // the once-a-game setup is not under test
		StateManager oManager = new GameObject("StateManager").AddComponent<StateManager>();
		LoggedState oPlay = state("play", eApplicationState.Playing), oPause = state("pause", eApplicationState.Paused);
		// Drops anything logged during setup, so the first assertion starts from an empty log.
		log();

		oPlay.m_fTimer = 5f;
		oManager.addState(oPlay);
		Assert.Equal("play.push play.activate", log());
		// addState zeroes the pushed state's timer, which the 5 set above shows.
		Assert.Equal(0f, oPlay.m_fTimer);
		Assert.True(oManager.isGamePlaying());

		oManager.m_bStopUpdating = true;
		oManager.addState(oPause);
		Assert.Equal("play.deactivate pause.push pause.activate", log());
		Assert.False(oManager.m_bStopUpdating);
		Assert.False(oManager.isGamePlaying());
		Assert.True(oManager.isState(oPause));
		Assert.False(oManager.isState(oPlay));

		oManager.popState();
		Assert.Equal("pause.deactivate pause.pop play.activate", log());
		Assert.True(oManager.isGamePlaying());
		Assert.True(oManager.isCurrentStateOfType(typeof(LoggedState)));
		Assert.Same(oPlay, oManager.getCurrentState());

		oManager.addState(oPause);
		log();
		oManager.clearStates();
		// clearStates calls only onClear, from the top state down, with no deactivate or pop.
		Assert.Equal("pause.clear play.clear", log());
		oManager.addState(oPlay);
		// After the clear, the stack starts empty, so no earlier top state is deactivated.
		Assert.Equal("play.push play.activate", log());
	}
}
