using UnityEngine;

public static class AspectUtility
{
	// top margin in pixels of the 16:9 area centred on the screen
	public static float yOffset
	{
		get { return Mathf.Max(0f, (Screen.height - Screen.width * 9f / 16f) * 0.5f); }
	}
}
