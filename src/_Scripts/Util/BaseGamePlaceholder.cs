/*
 * Creates the base systems prefab when no object named "-baseSystems" exists, then deactivates
 * itself.
 */
using UnityEngine;

public class BaseGamePlaceholder : MonoBehaviour {
	
	public GameObject m_oBaseGamePrefab;
	
	private void Awake () {
		
		if (GameObject.Find ("-baseSystems") == null) {
			GameObject l_oInstance = (GameObject)Instantiate (m_oBaseGamePrefab);
			
			// TrimEnd drops any trailing characters found in "(Clone)", not the exact word:
			// "Base(Clone)" becomes "Bas".
			l_oInstance.name = l_oInstance.name.TrimEnd("(Clone)".ToCharArray());
		}
		
		gameObject.SetActive (false);
	}
}
