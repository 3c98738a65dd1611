// Stand-in for Unity: Time (advanced by the engine each frame), Screen, Resolution, QualitySettings, inspector attributes, small enums.
using System;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		/// <summary>
		/// This advances only by the dt passed to Engine.Frame, not by the wall clock as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale { get; set; } = 1f;

		internal static void advance(float dt)
		{
			deltaTime = dt * timeScale;
			time += deltaTime;
			realtimeSinceStartup += dt;
		}

		internal static void reset() { deltaTime = time = realtimeSinceStartup = 0f; timeScale = 1f; }
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		/// <summary>
		/// Always 96 here, while Unity reads the display's value.
		/// </summary>
		public static float dpi { get { return 96f; } }
		public static bool fullScreen { get; set; }
		public static Resolution[] resolutions
		{
			get
			{
				return new[] { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1600, height = 900 }, new Resolution { width = 1920, height = 1080 } };
			}
		}

		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; fullScreen = fullscreen; }

		internal static void reset() { SetResolution(1920, 1080, false); }
	}

	public static class QualitySettings
	{
		static int s_iLevel = 5;
		public static int GetQualityLevel() { return s_iLevel; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { s_iLevel = Mathf.Clamp(index, 0, 5); }

		internal static void reset() { s_iLevel = 5; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public enum TransparencySortMode { Default, Perspective, Orthographic }
}
