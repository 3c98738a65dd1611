/*
 * Plain holder for one reading of both sticks, the d-pad and the two triggers.
 */
using UnityEngine;

public class InputInfo
{
	public Vector2 leftStick;
	public Vector2 rightStick;
	public Vector2 dpad;
	public float LT;
	public float RT;
}
