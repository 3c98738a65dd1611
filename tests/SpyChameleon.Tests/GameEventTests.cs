/*
 * Plays GameEvent instances directly and checks that the event from getRollback reverses each
 * type's effect, that some types give no rollback or one of type None, and that playAt marks a
 * timed event played once the time passes its m_fTime.
 */
using UnityEngine;
using Xunit;

public class GameEventTests
{
	/// <summary>
	/// Target for CallMethod events: hit counts a call and keeps its collider, undo takes one off,
	/// so a matching rollback leaves m_iCalls at 0.
	/// </summary>
	public class Counter : MonoBehaviour
	{
		public int m_iCalls;
		public Collider m_oLast;
		public void hit(Collider _oCollider) { m_iCalls++; m_oLast = _oCollider; }
		public void undo() { m_iCalls--; }
	}

	static GameEvent played(GameEvent _oEvent)
	{
		_oEvent.play(null);
		return _oEvent.getRollback();
	}

	// each event's rollback undoes what it did; those with nothing to undo give no rollback or one doing nothing
	[Fact]
	public void rollbacksUndoTheirEvent()
	{
		Engine.Reset();
		GameObject oDoor = new GameObject("door");
		GameObject oHandle = new GameObject("handle");
		oHandle.transform.parent = oDoor.transform;
		GameEvent oRollback = played(new GameEvent { m_iType = eGameEvent.ActivateObject, m_oGameObject = oDoor, m_bBool = false });
		// Deactivating the door also leaves its child's activeSelf false, and the rollback
		// restores it.
		Assert.False(oHandle.activeSelf);
		oRollback.play(null);
		Assert.True(oHandle.activeSelf);

		Counter oCounter = new GameObject("counter").AddComponent<Counter>();
		foreach (bool bToggle in new[] { false, true }) {
			// The component starts enabled, so with m_bBool2 false or true it ends disabled, and
			// the rollback enables it either way.
			oRollback = played(new GameEvent { m_iType = eGameEvent.ActivateComponent, m_oComponent = oCounter, m_bBool = false, m_bBool2 = bToggle });
			Assert.False(oCounter.enabled);
			oRollback.play(null);
			Assert.True(oCounter.enabled);
		}

		BoxCollider oCollider = new GameObject("player").AddComponent<BoxCollider>();
		GameEvent oCall = new GameEvent { m_iType = eGameEvent.CallMethod, m_oComponent = oCounter, m_sName = "hit", m_sName2 = "undo" };
		oCall.play(oCollider);
		Assert.Same(oCollider, oCounter.m_oLast);
		oCall.getRollback().play(oCollider);
		Assert.Equal(0, oCounter.m_iCalls);
		oCall.m_sName2 = null;
		// Without m_sName2 there is no undo method to call, so getRollback returns null.
		Assert.Null(oCall.getRollback());

		Animation oAnimation = oDoor.AddComponent<Animation>();
		oAnimation.clip = new AnimationClip { name = "closed" };
		// The rollback of PlayAnimation names the clip that was set before, not the one the event
		// plays.
		Assert.Equal("closed", new GameEvent { m_iType = eGameEvent.PlayAnimation, m_oAnimation = oAnimation, m_sName = "open" }.getRollback().m_sName);
		Assert.False(new GameEvent { m_iType = eGameEvent.AddItem, m_oGameObject = oDoor, m_bBool = true }.getRollback().m_bBool);

		Assert.Null(new GameEvent().getRollback());
		Assert.Null(new GameEvent { m_iType = eGameEvent.PlayParticles }.getRollback());
		foreach (eGameEvent iType in new[] { eGameEvent.ActivateCheckpoint, eGameEvent.InstanceObject, eGameEvent.CameraRumble, eGameEvent.ChangeMaterial })
			Assert.Equal(eGameEvent.None, new GameEvent { m_iType = iType }.getRollback().m_iType);
	}

	// a timeline set at a time: a colour change is played once its time has passed, and the colour is the last one reached
	[Fact]
	public void playAtMarksPlayedOncePastItsTime()
	{
		Engine.Reset();
		ColoredObject oFloor = new GameObject("floor").AddComponent<ColoredObject>();
		GameEvent oEvent = new GameEvent { m_iType = eGameEvent.ChangeColor, m_oComponent = oFloor, m_iColor = eColor.Red, m_fTime = 1f };
		oEvent.playAt(null, 0.5f, 4f);
		Assert.False(oEvent.m_bPlayed);
		// At 0.5, before m_fTime 1, m_bPlayed stays false while the floor already matches red.
		Assert.True(oFloor.matchColor(eColor.Red));
		oEvent.playAt(null, 1.2f, 4f);
		Assert.True(oEvent.m_bPlayed);
	}
}
