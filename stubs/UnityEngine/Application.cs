// Stand-in for Unity: Application (levels, quit, data path).
using System;
using System.IO;

namespace UnityEngine
{
public sealed class Application
{
	public static int loadedLevel { get; internal set; }
	public static int levelCount { get { return Engine.levelCount; } }
	public static bool isPlaying { get { return true; } }

	// carried out at the end of the current frame
	public static void LoadLevel(int index) { Engine.s_iPendingLevel = index; }

	public static void Quit() { Engine.QuitRequested = true; }

	public static string persistentDataPath
	{
		get
		{
			string sPath = Environment.GetEnvironmentVariable("SPYCHAMELEON_DATA");
			if (string.IsNullOrEmpty(sPath)) sPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SpyChameleon");
			Directory.CreateDirectory(sPath);
			return sPath;
		}
	}
}
}
