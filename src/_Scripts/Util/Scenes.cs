// Build order: 0 logo, 1 menu, levels 1..75 at 2..76, 78 credits
public static class Scenes
{
	public const int m_iMenuIndex = 1;
	public const int m_iLevelsPerWorld = 15;
	public const int m_iLevels = 75;

	public static int getZeroIndexLevel(int _iBuildIndex)
	{
		// Build index 2, which is level 1, gives 0.
		return _iBuildIndex - 2;
	}

	public static int getOneIndexLevel(int _iBuildIndex)
	{
		return _iBuildIndex - 1;
	}

	public static int getBuildIndexLevel(int _iOneIndexLevel)
	{
		// The inverse of getOneIndexLevel: level 1 gives build index 2.
		return _iOneIndexLevel + 1;
	}

	public static int getZeroIndexWorldOfLevel(int _iZeroIndexLevel)
	{
		// Levels 0..14 give world 0, and 15..29 give world 1.
		return _iZeroIndexLevel / m_iLevelsPerWorld;
	}

	public static bool isWorldsLastLevel(int _iBuildIndex)
	{
		int iLevel = getOneIndexLevel(_iBuildIndex);
		// True for levels 15, 30, 45, 60 and 75, so build index 16 gives true; the menu's build
		// index gives level 0, which is false.
		return iLevel >= 1 && iLevel <= m_iLevels && iLevel % m_iLevelsPerWorld == 0;
	}
}
