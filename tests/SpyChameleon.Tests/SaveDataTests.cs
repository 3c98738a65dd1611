using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class SaveDataTests
{
	// a save written before quality levels and achievements existed
	[Serializable]
	class OlderSave : ISerializable
	{
		public void GetObjectData(SerializationInfo _oInfo, StreamingContext _oContext)
		{
			_oInfo.SetType(typeof(SaveData));
			_oInfo.AddValue("musicVolume", 0.25f);
			_oInfo.AddValue("soundVolume", 0.5f);
			_oInfo.AddValue("fullScreen", false);
			_oInfo.AddValue("resolutionWidth", 1600);
			_oInfo.AddValue("resolutionHeight", 900);
			_oInfo.AddValue("totalDistance", 0f);
			_oInfo.AddValue("totalGameTime", 0f);
			foreach (string s in new[] { "timesSpotted", "mutationSwitchHits", "fliesEaten", "fishesDisturbed", "colorChanges", "boxesUsed" }) _oInfo.AddValue(s, 0);
			for (int i = 0; i < 75; i++) {
				_oInfo.AddValue("completed_" + i, i == 0);
				_oInfo.AddValue("time_" + i, 12f);
				_oInfo.AddValue("collectibles_" + i, false);
				_oInfo.AddValue("miniCollectibles_" + i, i == 0);
				_oInfo.AddValue("ladybugs_" + i, 0);
				_oInfo.AddValue("miniFlies_" + i, i == 0 ? 3 : 0);
				_oInfo.AddValue("spotted_" + i, 0);
			}
		}
	}

	[Fact]
	public void olderSaveLoadsWithQuality3AndNoAchievements_andNewSaveKeepsThem()
	{
		using (TestGame oGame = new TestGame()) {
			oGame.run("wait 0.1");
			using (Stream oStream = File.Create(Path.Combine(oGame.m_sDataFolder, DataManager.Instance.m_sDefaultSaveName))) {
				new BinaryFormatter().Serialize(oStream, new OlderSave());
			}

			oGame.start();
			oGame.run("wait 0.1");
			SaveData oData = DataManager.Instance.savedData;
			Assert.False(DataManager.Instance.m_bCreatedThisSession);
			Assert.Equal(3, oData.m_iQualityLevel);
			Assert.Equal(3, QualitySettings.GetQualityLevel());
			Assert.Equal(0.25f, oData.m_fMusicVolume);
			Assert.Equal(new[] { true, false }, oData.m_aoSinglePlayerLevels.Take(2).Select(o => o.completed));
			Assert.Equal(3, oData.m_aoSinglePlayerLevels[0].miniFlies);
			Assert.Equal(1600, Screen.width);
			Assert.DoesNotContain(AchievementManager.Instance.m_aoValues, o => o.completed);

			oData.m_iQualityLevel = 1;
			AchievementManager.Instance.achieve(eAchievement.CompleteLevels5);
			DataManager.Instance.save();
			oGame.start();
			oGame.run("wait 0.1");
			Assert.Equal(1, DataManager.Instance.savedData.m_iQualityLevel);
			Assert.Equal(new[] { eAchievement.CompleteLevels5 }, Enum.GetValues<eAchievement>().Where(e => AchievementManager.Instance.m_aoValues[(int)e].completed));
		}
	}
}
