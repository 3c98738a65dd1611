/*
 * Debug helpers: an on-screen text label created on first use and then reused, assertions that log
 * and pause the editor, and controller cheats that end the current level.
 */
using UnityEngine;
using InControl;
using System.Diagnostics;

public class DebugUtils
{
	private static GameObject debugText = null;
	private static GUIText guiText;

	/// <summary>
	/// Calls to these methods, argument expressions included, are dropped at compile time unless
	/// the calling code defines DEBUG.
	/// </summary>
	[Conditional("DEBUG")]
	public static void drawText(string sText, Vector3 vPos)
	{
		if (debugText == null)
		{
			debugText = new GameObject("debugText");
			guiText = (GUIText) debugText.AddComponent(typeof (GUIText));
		}

		guiText.text = sText;
		guiText.transform.position = vPos;
	}

	[Conditional("DEBUG")]
	public static void assert(bool condition, string message)
	{
		if (condition == false)
		{
			logError(message);
		}
	}

	[Conditional("DEBUG")]
	public static void logError(string message)
	{
		UnityEngine.Debug.LogError("ERROR: " + message);
		// Debug.Break pauses the editor after logging, so a failed assert stops play.
		UnityEngine.Debug.Break();
	}

	[Conditional("DEBUG")]
	public static void updateCheats()
	{
		if (StateManager.Instance.isCurrentStateOfType(typeof (StatePlay)))
		{
			if (InputManager.ActiveDevice.RightTrigger.WasPressed)
			{
				// Both cheats fake a play time of 40 to 70 seconds; the left trigger also destroys
				// every miniCollectible first.
				StatePlay.Instance.m_fPlayTimer = Random.Range(40.0f, 70.0f);
				StateManager.Instance.addState(StateLevelCompleted.Instance);
			}
			else if (InputManager.ActiveDevice.LeftTrigger.WasPressed)
			{
				StatePlay.Instance.m_fPlayTimer = Random.Range(40.0f, 70.0f);
				GameObject[] coins = GameObject.FindGameObjectsWithTag("miniCollectible");
				for (int i = 0; i < coins.Length; i++)
				{
					GameObject.DestroyImmediate(coins[i]);
				}
				StateManager.Instance.addState(StateLevelCompleted.Instance);
			}
		}
	}
}
