/*
 * A game state with no overrides, only a singleton found by the GameObject name "StateLoading" and
 * cached.
 */
using UnityEngine;

public class StateLoading : GameState
{	
	/* constructors */
	private StateLoading() {}
	
	/* instance */
	static StateLoading instance = null;
	public static StateLoading Instance {
		get { if (instance == null) { instance = GameObject.Find ("StateLoading").GetComponent<StateLoading>(); } return instance; }
	}
}
