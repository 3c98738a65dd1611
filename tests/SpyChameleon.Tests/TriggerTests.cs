/*
 * Tests the trigger component in two settings: a bare trigger checked for tag, conditions,
 * one-shot and manual play, and a trigger inside a started game checked for checkpoint rollback.
 * Both tests build their triggers with the shared helper, whose first event calls a counter so
 * each test can count plays.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class TriggerTests
{
	/// <summary>
	/// The counter call always comes first, before any extra events; m_sName2 names the method the
	/// test expects a rollback to call.
	/// </summary>
	static Trigger trigger(GameEventTests.Counter _oCounter, params GameEvent[] _aoMore)
	{
		Trigger oTrigger = new GameObject("switch").AddComponent<Trigger>();
		GameEvent oCall = new GameEvent { m_iType = eGameEvent.CallMethod, m_oComponent = _oCounter, m_sName = "hit", m_sName2 = "undo" };
		oTrigger.m_aoEvents = _aoMore.Prepend(oCall).ToArray();
		return oTrigger;
	}

	[Fact]
	public void playsForItsTagWhenAllConditionsHold_onceIfOneShot()
	{
		Engine.Reset();
		GameEventTests.Counter oCounter = new GameObject("counter").AddComponent<GameEventTests.Counter>();
		Trigger oTrigger = trigger(oCounter);
		oTrigger.m_bRollbackable = false;
		oTrigger.m_sTag = "Player";
		oTrigger.m_aoConditions = new[] {
			new TriggerCondition { m_iType = eCondition.HasItem, m_oGameObject = new GameObject("key") },
			new TriggerCondition { m_iType = eCondition.IsColoured, m_iColor = eColor.Green } };
		Collider oRat = new GameObject("rat").AddComponent<BoxCollider>();
		GameObject oActor = new GameObject("chameleon") { tag = "Player" };
		oActor.SetActive(false); // a bare Player, not awoken
		Collider oCollider = oActor.AddComponent<BoxCollider>();
		ItemPicker oItems = oActor.AddComponent<ItemPicker>();
		Player oPlayer = oActor.AddComponent<Player>();
		// The player's colour is private, so reflection sets it directly and switches the colour
		// condition without awakening the player.
		FieldInfo oColor = typeof(Player).GetField("m_iColor", BindingFlags.Instance | BindingFlags.NonPublic);

		// None of these three plays may count: the rat lacks the Player tag, the green player
		// lacks the key, then the keyed player is blue.
		oTrigger.playEvents(oRat);
		oColor.SetValue(oPlayer, eColor.Green);
		oTrigger.playEvents(oCollider);
		oItems.m_aoItems.Add(new GameObject("key"));
		oColor.SetValue(oPlayer, eColor.Blue);
		oTrigger.playEvents(oCollider);
		Assert.Equal(0, oCounter.m_iCalls);
		Assert.False(oTrigger.m_bActivated);

		// Both conditions now hold; the repeated play is ignored because the trigger is one-shot
		// by default, leaving one call and one play.
		oColor.SetValue(oPlayer, eColor.Green);
		oTrigger.playEvents(oCollider);
		oTrigger.playEvents(oCollider);
		Assert.Equal(1, oCounter.m_iCalls);
		Assert.Equal(1, oTrigger.m_iPlayTimes);
		Assert.True(oTrigger.m_bActivated);

		// With one-shot off the play counts again (2), and an empty tag with no conditions lets
		// even the rat through (3), which the counter records as its last caller.
		oTrigger.m_bOneShot = false;
		oTrigger.playEvents(oCollider);
		oTrigger.m_sTag = "";
		oTrigger.m_aoConditions = new TriggerCondition[0];
		oTrigger.playEvents(oRat);
		Assert.Equal(3, oCounter.m_iCalls);
		Assert.Same(oRat, oCounter.m_oLast);
		oTrigger.manualTrigger();	// as a call of another trigger's event: no collider
		Assert.Equal(4, oCounter.m_iCalls);
	}

	// rollbackable triggers hand their events' rollbacks and their own rollback events to the checkpoint manager:
	// going back to the checkpoint undoes them newest first and lets a one-shot trigger play again
	[Fact]
	public void checkpointRollbackUndoesRollbackableTriggers()
	{
		// The trigger runs inside a started game that has loaded level 2, with waits so the load
		// takes place before objects are built.
		using (TestGame oGame = new TestGame()) {
			oGame.run("wait 0.1");
			Application.LoadLevel(2);
			oGame.run("wait 0.1");
			GameEventTests.Counter oCounter = new GameObject("counter").AddComponent<GameEventTests.Counter>();
			GameObject oDoor = new GameObject("door"), oWall = new GameObject("wall"), oLamp = new GameObject("lamp");
			oLamp.SetActive(false);
			// The door is switched off then on, the wall's switch-off opts out of rollback, and
			// the lamp changes only through the rollback events.
			Trigger oTrigger = trigger(oCounter,
				new GameEvent { m_iType = eGameEvent.ActivateObject, m_oGameObject = oDoor, m_bBool = false },
				new GameEvent { m_iType = eGameEvent.ActivateObject, m_oGameObject = oDoor, m_bBool = true },
				new GameEvent { m_iType = eGameEvent.ActivateObject, m_oGameObject = oWall, m_bBool = false, m_bEnableRollback = false });
			oTrigger.m_aoRollbackEvents = new[] { new GameEvent { m_iType = eGameEvent.ActivateObject, m_oGameObject = oLamp, m_bBool = true } };
			Trigger oKept = trigger(oCounter);
			oKept.m_bRollbackable = false;
			Collider oCollider = new GameObject("actor").AddComponent<BoxCollider>();

			oTrigger.playEvents(oCollider);
			oKept.playEvents(oCollider);
			// Undoing newest first turns the door off then on again; the hit is undone (2 to 1),
			// the wall stays off, and the lamp lights.
			CheckpointManager.Instance.rollback();
			Assert.Equal(1, oCounter.m_iCalls);
			Assert.True(oDoor.activeSelf);
			Assert.False(oWall.activeSelf);
			Assert.True(oLamp.activeSelf);
			Assert.Equal(0, oTrigger.m_iPlayTimes);

			// The rolled-back one-shot trigger plays again while oKept stays spent, so calls go
			// from 1 to 2.
			oTrigger.playEvents(oCollider);
			oKept.playEvents(oCollider);
			Assert.Equal(2, oCounter.m_iCalls);
		}
	}
}
