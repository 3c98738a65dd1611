using System;

namespace SpyChameleonHost
{
// `dotnet run --project host`: the game from build index 0, one command a line from stdin (see README.md)
public static class Program
{
	public static int Main()
	{
		GameHost.start(Console.Out);
		string sLine;
		while (!GameHost.m_bQuit && (sLine = Console.ReadLine()) != null) {
			if (Console.IsInputRedirected) Console.WriteLine("> " + sLine.Trim());
			GameHost.run(sLine);
		}
		return 0;
	}
}
}
