using System.Linq;
using UnityEngine;
using Xunit;

// The menu's locks and percentage over StatsHelper's counts: levels 6-10 need 2 fly-complete levels in the world,
// 11-15 need 6, the 15th needs 12 completed; the next world opens when the last level is completed; percentage of 465
public class StatsHelperTests
{
	/// <summary>
	/// At 15 completed, world 2 is open, so the messages are world 2's two lock texts rather than
	/// world 1's.
	/// </summary>
	[Theory]
	[InlineData(0, 0, "0000", "0", "2 more levels to UNLOCK|6 more levels to UNLOCK")]
	[InlineData(11, 6, "1100", "8", "1 level\nto unlock|12 levels\nto unlock")]
	[InlineData(12, 6, "1110", "9", "12 levels\nto unlock")]
	[InlineData(15, 6, "1111", "10", "2 more levels to UNLOCK|6 more levels to UNLOCK")]
	public void menuLocksAndPercentage(int _iCompleted, int _iFlyLevels, string _sSelectable, string _sPercentage, string _sMessages)
	{
		using (TestGame oGame = new TestGame()) {
			oGame.run("wait 0.1");
			SaveDataLevel[] aoLevels = DataManager.Instance.savedData.m_aoSinglePlayerLevels;
			for (int i = 0; i < _iCompleted; i++) {
				aoLevels[i].completed = true;
				// A completed level also gets a non-zero time.
				aoLevels[i].time = 1f;
				aoLevels[i].miniCollectibles = i < _iFlyLevels;
			}
			// Reload the menu so it reads the changed save.
			Application.LoadLevel(Scenes.m_iMenuIndex);
			oGame.run("wait 0.1");

			// One digit per element, in the order "6", "11", "15", "world2".
			string sSelectable = string.Concat(new[] { "6", "11", "15", "world2" }.Select(s => GameObject.Find(s).GetComponent<GUIElement>().m_bEnableSelection ? "1" : "0"));
			Assert.Equal(_sSelectable, sSelectable);
			Assert.Equal(_sPercentage, StateMainMenu.Instance.m_oPercentage.text);
			// unlock messages of worlds 1 and 2 (the lock texts and the 15th level's)
			string[] asMessages = ((TextMesh[])Object.FindObjectsOfType(typeof(TextMesh)))
				.Where(o => (o.name == "lockedText" || o.name == "beatLevelsToUnlock") && o.text != "" && new[] { "world1", "world2" }.Contains(o.transform.parent.parent.name))
				.Select(o => o.text).ToArray();
			Assert.Equal(_sMessages, string.Join("|", asMessages));
			// Level 21 is world 2's sixth level and needs 2 fly-complete levels there; world 2 has
			// none.
			if (_iCompleted == 15) Assert.False(GameObject.Find("21").GetComponent<GUIElement>().m_bEnableSelection);
		}
	}
}
