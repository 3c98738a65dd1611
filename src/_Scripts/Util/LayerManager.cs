/*
 * Caches bit masks (1 << layer index) for three named layers and passes the scene-collision mask
 * to SightCone; until initialize runs, each mask is 0.
 */
using UnityEngine;

public static class LayerManager
{
	public static int UIlayer;
	public static int sceneCollisions;
	public static int movingZone;

	public static void initialize()
	{
		UIlayer = 1 << LayerMask.NameToLayer("UI");
		sceneCollisions = 1 << LayerMask.NameToLayer("sceneCollisions");
		movingZone = 1 << LayerMask.NameToLayer("movingZone");
		// walls and floors block the sight cones
		SightCone.setOcclusionLayer(sceneCollisions);
	}
}
