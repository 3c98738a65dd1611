/*
 * In Awake, if more than one object tagged baseSystems exists, this object deactivates itself.
 * Otherwise Start marks it to survive scene loads.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour {
	void Awake () {
		GameObject[] l_aoBases = GameObject.FindGameObjectsWithTag("baseSystems");
		if (l_aoBases.Length > 1) {
			gameObject.SetActive (false);
		}
	}
	
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad (gameObject);
	}
}
