/*
 * Checks Scenes' conversions between build indices, level numbers and worlds on worked rows, and
 * that the menu, index 0 and the credits are never taken as a world's last level.
 */
using Xunit;

public class ScenesTests
{
	// build index <-> level (levels 1..75 at 2..76), world of a level (15 a world), a world's last level
	[Theory]
	[InlineData(2, 1, 0, false)]
	[InlineData(16, 15, 0, true)]
	[InlineData(17, 16, 1, false)]
	[InlineData(61, 60, 3, true)]
	[InlineData(76, 75, 4, true)]
	public void levelIndices(int _iBuildIndex, int _iLevel, int _iWorld, bool _bLast)
	{
		Assert.Equal(_iLevel, Scenes.getOneIndexLevel(_iBuildIndex));
		Assert.Equal(_iLevel - 1, Scenes.getZeroIndexLevel(_iBuildIndex));
		Assert.Equal(_iBuildIndex, Scenes.getBuildIndexLevel(_iLevel));
		Assert.Equal(_iWorld, Scenes.getZeroIndexWorldOfLevel(_iLevel - 1));
		// Rows 16 and 17 sit on a world boundary: level 15 (zero index 14) closes world 0, level
		// 16 (zero index 15) opens world 1.
		Assert.Equal(_bLast, Scenes.isWorldsLastLevel(_iBuildIndex));
	}

	[Fact]
	public void menuAndCreditsAreNoWorldsLastLevel()
	{
		Assert.False(Scenes.isWorldsLastLevel(Scenes.m_iMenuIndex));
		Assert.False(Scenes.isWorldsLastLevel(0));
		// 78 is the credits scene, past the last level at 76.
		Assert.False(Scenes.isWorldsLastLevel(78));
	}
}
