using System;
using System.IO;
using SpyChameleonHost;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// The game as a new process would run it, on a data folder of its own that a second start keeps
public class TestGame : IDisposable
{
	/// <summary>
	/// A folder of its own per instance, so no test sees another's save.
	/// </summary>
	public readonly string m_sDataFolder = Path.Combine(Path.GetTempPath(), "spychameleon-test-" + Guid.NewGuid().ToString("N"));
	readonly StringWriter m_oOut = new StringWriter();
	readonly StringWriter m_oErr = new StringWriter();	// the engine stand-in prints a script's exception there
	readonly TextWriter m_oStdErr = Console.Error;
	int m_iRead;

	public TestGame()
	{
		Directory.CreateDirectory(m_sDataFolder);
		start();
	}

	// a (second) start on the same data folder
	public void start()
	{
		// Set before GameHost.start so this start uses this folder.
		Environment.SetEnvironmentVariable("SPYCHAMELEON_DATA", m_sDataFolder);
		// Capture stderr before starting, so errors during start are caught too.
		Console.SetError(m_oErr);
		GameHost.start(m_oOut);
		checkErrors();
	}

	void checkErrors()
	{
		// Any stderr output fails the test, even a logged error with no exception.
		if (m_oErr.ToString().Length > 0) throw new Exception("a script threw or logged an error:\n" + m_oErr);
	}

	// runs the commands; returns what the game printed since the last call
	public string run(params string[] _asCommands)
	{
		foreach (string sCommand in _asCommands) GameHost.run(sCommand);
		checkErrors();
		string sAll = m_oOut.ToString();
		// m_iRead is the length already returned, so only the newer output comes back.
		string sNew = sAll.Substring(m_iRead);
		m_iRead = sAll.Length;
		return sNew;
	}

	public void Dispose()
	{
		// Restore the real stderr before the folder goes.
		Console.SetError(m_oStdErr);
		Directory.Delete(m_sDataFolder, true);
	}

	// a game whose save (written by the game's own DataManager) holds what _oSet put in it, started afresh
	public static TestGame withSave(Action<SaveData> _oSet)
	{
		TestGame oGame = new TestGame();
		if (_oSet != null) {
			_oSet(DataManager.Instance.savedData);
			DataManager.Instance.save();
			// Restart so the game loads the written save rather than keeping its in-memory data.
			oGame.start();
		}
		return oGame;
	}

	// levels 1.._iLevels completed in _fTime, the first _iFlyLevels of them with all their flies
	public static Action<SaveData> completed(int _iLevels, int _iFlyLevels = 0, float _fTime = 10f)
	{
		return o => {
			for (int i = 0; i < _iLevels; i++) {
				o.m_aoSinglePlayerLevels[i].completed = true;
				o.m_aoSinglePlayerLevels[i].time = _fTime;
				o.m_aoSinglePlayerLevels[i].miniCollectibles = i < _iFlyLevels;
			}
		};
	}
}
