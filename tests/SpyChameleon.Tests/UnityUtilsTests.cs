using System.Globalization;
using UnityEngine;
using Xunit;

public class UnityUtilsTests
{
	// hours and minutes only from an hour / a minute on, each followed by the separator
	[Theory]
	[InlineData(5.5f, " ", "5.50s")]
	[InlineData(125.5f, " ", "2m 5.50s")]
	[InlineData(125.5f, ":", "2m:5.50s")]
	[InlineData(3725.5f, " ", "1h 2m 5.50s")]
	[InlineData(3600.25f, " ", "1h 0.25s")]
	public void chronoFormat(float _fTime, string _sSeparator, string _sExpected)
	{
		// Invariant culture makes "n2" print a dot as the decimal separator.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// For 3600.25 the zero minutes are left out even after an hour.
		Assert.Equal(_sExpected, UnityUtils.toChronoFormat(_fTime, "n2", _sSeparator));
	}

	// a word starts at each capital and at each run of digits
	[Theory]
	[InlineData("CompleteLevels5", "Complete Levels 5")]
	[InlineData("Level10NoColor", "Level 10 No Color")]
	[InlineData("RGBAgent", "R G B Agent")]
	[InlineData("12ab", "12 ab")]
	[InlineData("", "")]
	public void separateWords(string _sName, string _sExpected)
	{
		Assert.Equal(_sExpected, _sName.separateWords(true, true));
	}

	// a point is visible only in front of the camera, inside its view
	[Fact]
	public void pointVisible()
	{
		Engine.Reset();
		Camera oCamera = new GameObject("camera").AddComponent<Camera>();
		// A camera at the origin looks along +z, so a point behind it is never visible.
		Assert.True(oCamera.isPointVisible(new Vector3(0f, 0f, 10f)));
		Assert.False(oCamera.isPointVisible(new Vector3(0f, 0f, -10f)));
		// In front of the camera but too far to the side.
		Assert.False(oCamera.isPointVisible(new Vector3(20f, 0f, 10f)));
	}
}
