// Stand-in for Unity: Debug (errors to stderr; nothing is drawn, Break does not pause).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void LogError(object message) { Console.Error.WriteLine(message); }
		public static void Break() { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f, bool depthTest = true) { }
	}
}
