/*
 * The base class for game states: empty virtual hooks for push, pop, activation, clearing,
 * per-frame updates and GUI, plus m_fTimer, which subclasses read and advance.
 */
using InControl;
using UnityEngine;

public class GameState : MonoBehaviour
{
	/* attributes */
	public eApplicationState m_iApplicationState;
	
	public float m_fTimer;
	
	/* methods */
	virtual public void onPush() {}
	virtual public void activate() {}
	virtual public void onPop() {}
	virtual public void deactivate() {}
	virtual public void onClear() {}
	virtual public void backgroundUpdate() {}
	virtual public void update() {}
	virtual public void alwaysUpdate() {}
	virtual public void onGUI() {}
}
