/*
 * A MonoBehaviour with only an empty public constructor and no behaviour of its own.
 */
using UnityEngine;

public class StateInitializer : MonoBehaviour
{		
	/* constructors */
	public StateInitializer() {}	
}
