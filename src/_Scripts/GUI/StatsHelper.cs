/*
 * Static queries over the save data in DataManager.Instance. Per-level records sit in
 * savedData.m_aoSinglePlayerLevels and target times in fixedData.m_aoLevelInfos, both read at
 * indices 0 to Scenes.m_iLevels-1. A world is a block of Scenes.m_iLevelsPerWorld consecutive
 * levels. getStats turns the counters into two parallel text columns. checkAchievements combines
 * the counting helpers to award progress achievements through AchievementManager, and
 * checkSpecialAchievements judges the results of a single run.
 */
using UnityEngine;

public class StatsHelper {
	/// <summary>
	/// Used both for the "Kcals gained" stat and for the CaloriesBalance achievement.
	/// </summary>
	public const int CALORIES_PER_FLY = 50;

	public StatsHelper () {
	}
	
	/// <summary>
	/// Appends to the caller's strings instead of replacing them. Each title line gets exactly one
	/// value line, so the two columns line up row by row. For example, a percentage of 42 adds
	/// "Total completed" and "42%".
	/// </summary>
	public static void getStats (ref string _sTitles, ref string _sStats, int _iPercentage) {
		SaveData l_oSaveData = DataManager.Instance.savedData;
		
		_sTitles += "Total completed\n";
		_sStats += _iPercentage.ToString ()+"%\n";
		
		_sTitles += "Total game time\n";
		_sStats += UnityUtils.toChronoFormat (l_oSaveData.m_fTotalGameTime, "n2", " ")+"\n";
		
		_sTitles += "Best complete run\n";
		// A best run is shown only when every level is completed, because totalTime adds up the
		// times of all levels, finished or not.
		if (totalCompletedLevels ()==Scenes.m_iLevels) {
			_sStats += UnityUtils.toChronoFormat (totalTime (), "n2", " ")+"\n";
		}
		else {
			_sStats += "n/a\n";
		}
		
		_sTitles += "Total distance\n";
		_sStats += l_oSaveData.m_fTotalDistance.ToString ("n0")+"m\n";
		
		_sTitles += "Kcals burnt\n";
		// Burnt calories are 0.07 per unit of distance: 1000 m gives "70".
		_sStats += (l_oSaveData.m_fTotalDistance*0.07f).ToString ("n0")+"\n";
		
		_sTitles += "Total color changes\n";
		_sStats += l_oSaveData.m_iColorChanges.ToString ()+"\n";
		
		_sTitles += "Total spotted times\n";
		_sStats += l_oSaveData.m_iTimesSpotted.ToString ()+"\n";
		
		int l_iLevel, l_iRecord;
		
		// With a record, the title names the one-based level, such as "Spotted at level 3"; with
		// none, the row reads "none".
		if (getSpottedRecord (out l_iLevel, out l_iRecord)) {
			_sTitles += "Spotted at level "+l_iLevel.ToString ()+"\n";
			_sStats += l_iRecord.ToString ()+"\n";
		}
		else {
			_sTitles += "Spotted record\n";
			_sStats += "none\n";
		}
		
		_sTitles += "Total boxes used\n";
		_sStats += l_oSaveData.m_iBoxesUsed.ToString ()+"\n";
		
		_sTitles += "Fishes disturbed\n";
		_sStats += l_oSaveData.m_iFishesDisturbed.ToString ()+"\n";
		
		_sTitles += "Rat mutations executed\n";
		_sStats += l_oSaveData.m_iMutationSwitchHits.ToString ()+"\n";
		
		_sTitles += "Flies eaten\n";
		_sStats += l_oSaveData.m_iFliesEaten.ToString ()+"\n";
		
		_sTitles += "Kcals gained\n";
		// For example, 3 flies eaten give 150.
		_sStats += (l_oSaveData.m_iFliesEaten*CALORIES_PER_FLY).ToString ()+"\n";
		
	}
		
	/// <summary>
	/// Returns the level with the most spotted count, one-based. The test is strictly greater, so a
	/// tie keeps the earlier level, and levels with a count of 0 never qualify. Spotted counts
	/// [0,4,4] give level 2 with record 4. If every count is 0, the level stays -1 and the method
	/// returns false.
	/// </summary>
	public static bool getSpottedRecord (out int _iLevel, out int _iRecord) {
		SaveData l_oSaveData = DataManager.Instance.savedData;
		
		_iLevel = -1;
		_iRecord = 0;
		
		for (int i=0; i<Scenes.m_iLevels; ++i) {
			if (l_oSaveData.m_aoSinglePlayerLevels[i].spotted > _iRecord) {
				_iLevel = i+1;
				_iRecord = l_oSaveData.m_aoSinglePlayerLevels[i].spotted;
			}
		}
		
		return _iLevel != -1;
	}
		
	/// <summary>
	/// Each level can give up to three stars: one for its time, one for the miniCollectibles flag
	/// and one for the collectibles flag. Over L levels the total lies in 0..3L.
	/// </summary>
	public static int totalStars () {
		SaveData l_oSaveData = DataManager.Instance.savedData;
		FixedData l_oFixedData = DataManager.Instance.fixedData;
		int l_iTotalStars = 0;
		
		for (int i=0; i<Scenes.m_iLevels; ++i) {
			// Here a time equal to the target still earns the star. totalTimeBeats and
			// fullCompletedLevelsAtWorld require a time strictly below it.
			if (l_oSaveData.m_aoSinglePlayerLevels[i].time <= l_oFixedData.m_aoLevelInfos[i].m_fTimeToBeat) {
				++l_iTotalStars;
			}
			
			if (l_oSaveData.m_aoSinglePlayerLevels[i].miniCollectibles) {
				++l_iTotalStars;
			}
			
			if (l_oSaveData.m_aoSinglePlayerLevels[i].collectibles) {
				++l_iTotalStars;
			}
		}
		
		return l_iTotalStars;
	}
	
	/// <summary>
	/// Takes a one-based level number: level 15 reads index 14.
	/// </summary>
	public static bool isLevelCompleted (int _iOneIndexLevel) {
		return DataManager.Instance.savedData.m_aoSinglePlayerLevels[_iOneIndexLevel-1].completed;
	}
	
	public static int totalCompletedLevels () {
		SaveData l_oSaveData = DataManager.Instance.savedData;
		int l_iTotalCompletedLevels = 0;
		
		for (int i=0; i<Scenes.m_iLevels; ++i) {
			if (l_oSaveData.m_aoSinglePlayerLevels[i].completed) {
				++l_iTotalCompletedLevels;
			}
		}
		
		return l_iTotalCompletedLevels;
	}
		
	/// <summary>
	/// World w covers indices w*L to w*L+L-1. With 15 levels per world, world 2 covers indices 30
	/// to 44.
	/// </summary>
	public static int completedLevelsAtWorld (int _iZeroIndexWorld) {
		SaveData l_oSaveData = DataManager.Instance.savedData;
		int l_iStart = _iZeroIndexWorld * Scenes.m_iLevelsPerWorld;
		int l_iFinish = l_iStart + Scenes.m_iLevelsPerWorld;
		int l_iTotalCompletedLevels = 0;
		
		for (int i=l_iStart; i<l_iFinish; ++i) {
			if (l_oSaveData.m_aoSinglePlayerLevels[i].completed) {
				++l_iTotalCompletedLevels;
			}
		}
		
		return l_iTotalCompletedLevels;
	}
	
	/// <summary>
	/// Counts the miniCollectibles flags in the world's block, not the completed flags.
	/// </summary>
	public static int completedFliesAtWorld (int _iZeroIndexWorld) {
		SaveData l_oSaveData = DataManager.Instance.savedData;
		int l_iStart = _iZeroIndexWorld * Scenes.m_iLevelsPerWorld;
		int l_iFinish = l_iStart + Scenes.m_iLevelsPerWorld;
		int l_iTotalCompletedLevels = 0;
		
		for (int i=l_iStart; i<l_iFinish; ++i) {
			if (l_oSaveData.m_aoSinglePlayerLevels[i].miniCollectibles) {
				++l_iTotalCompletedLevels;
			}
		}
		
		return l_iTotalCompletedLevels;
	}
	
	public static int fullCompletedLevelsAtWorld (int _iZeroIndexWorld) {	
		SaveData l_oSaveData = DataManager.Instance.savedData;
		FixedData l_oFixedData = DataManager.Instance.fixedData;
		
		int l_iStart = _iZeroIndexWorld * Scenes.m_iLevelsPerWorld;
		int l_iFinish = l_iStart + Scenes.m_iLevelsPerWorld;
		int l_iTotalCompletedLevels = 0;
	
		for (int i=l_iStart; i<l_iFinish; ++i) {
			// A level counts only when it is completed, both collectible flags are set and its
			// time is strictly under the target.
			if (l_oSaveData.m_aoSinglePlayerLevels[i].completed
			    && l_oSaveData.m_aoSinglePlayerLevels[i].collectibles
			    && l_oSaveData.m_aoSinglePlayerLevels[i].miniCollectibles
			    && l_oSaveData.m_aoSinglePlayerLevels[i].time < l_oFixedData.m_aoLevelInfos[i].m_fTimeToBeat) {
				++l_iTotalCompletedLevels;
			}
		}
			
		return l_iTotalCompletedLevels;
	}
	
	/// <summary>
	/// Gives the highest completed index. With nothing completed it also gives 0, the same as when
	/// only the first level is done.
	/// </summary>
	public static int getLastCompletedLevelZeroIndex () {
		SaveData l_oSaveData = DataManager.Instance.savedData;
		int l_iRet = 0;
		
		for (int i=0; i<Scenes.m_iLevels; ++i) {
			if (l_oSaveData.m_aoSinglePlayerLevels[i].completed) {
				l_iRet = i;
			}
		}
		
		return l_iRet;
	}
	
	/// <summary>
	/// Checks the last level of worlds 1 to 5 and gives the highest world whose last level is
	/// completed, or 0 if none is. For world 3 it reads index 3*L-1.
	/// </summary>
	public static int getLastCompletedWorldOneIndex () {
		SaveData l_oSaveData = DataManager.Instance.savedData;
		int l_iRet = 0;
		
		for (int i=1; i<=5; ++i) {
			if (l_oSaveData.m_aoSinglePlayerLevels[i*Scenes.m_iLevelsPerWorld-1].completed) {
				l_iRet = i;
			}
		}
		
		return l_iRet;
	}
	
	/// <summary>
	/// Sets _bAllCollected to true first and clears it on any level without the flag. _bLadybugs
	/// chooses between the collectibles flag (true) and the miniCollectibles flag (false).
	/// </summary>
	public static int totalAllCollectedLevels (ref bool _bAllCollected, bool _bLadybugs) {
		_bAllCollected = true;
		SaveData l_oSaveData = DataManager.Instance.savedData;
		FixedData l_oFixedData = DataManager.Instance.fixedData;
		int l_iTotalCollected = 0;
		
		for (int i=0; i<Scenes.m_iLevels; ++i) {
			if (_bLadybugs ? l_oSaveData.m_aoSinglePlayerLevels[i].collectibles : l_oSaveData.m_aoSinglePlayerLevels[i].miniCollectibles) {
				++l_iTotalCollected;
			}
			else {
				_bAllCollected = false;
			}
		}
	
		return l_iTotalCollected;
	}
	
	public static int totalTimeBeats () {
		SaveData l_oSaveData = DataManager.Instance.savedData;
		FixedData l_oFixedData = DataManager.Instance.fixedData;
		int l_iTotalTimeBeats = 0;
		
		for (int i=0; i<Scenes.m_iLevels; ++i) {
			// Strictly under the target time, unlike the star count in totalStars.
			if (l_oSaveData.m_aoSinglePlayerLevels[i].time < l_oFixedData.m_aoLevelInfos[i].m_fTimeToBeat) {
				++l_iTotalTimeBeats;
			}
		}
	
		return l_iTotalTimeBeats;
	}
	
	public static int totalSpeedRuns () {
		SaveData l_oSaveData = DataManager.Instance.savedData;
		FixedData l_oFixedData = DataManager.Instance.fixedData;
		int l_iTotalSpeedRuns = 0;
		
		for (int i=0; i<Scenes.m_iLevels; ++i) {
			// Same count as totalTimeBeats, measured against the tighter m_fSpeedRunTime instead.
			if (l_oSaveData.m_aoSinglePlayerLevels[i].time < l_oFixedData.m_aoLevelInfos[i].m_fSpeedRunTime) {
				++l_iTotalSpeedRuns;
			}
		}
	
		return l_iTotalSpeedRuns;
	}
	
	public static float totalTime () {
		SaveData l_oSaveData = DataManager.Instance.savedData;
		float l_fTotalTime = 0;
		
		for (int i=0; i<Scenes.m_iLevels; ++i) {
			l_fTotalTime += l_oSaveData.m_aoSinglePlayerLevels[i].time;
		}
	
		return l_fTotalTime;
	}
	
	public static int totalColorChanges () {
		return DataManager.Instance.savedData.m_iColorChanges;
	}
		
	/// <summary>
	/// Checks every condition each time it is called, so achieve is called again for achievements
	/// already earned.
	/// </summary>
	public static void checkAchievements () {
		SaveData l_oSaveData = DataManager.Instance.savedData;
		FixedData l_oFixedData = DataManager.Instance.fixedData;
		
		int l_iTotalCompletedLevels = totalCompletedLevels ();
		
		if (l_iTotalCompletedLevels>=5) {
			AchievementManager.Instance.achieve(eAchievement.CompleteLevels5);
		}
		
		if (fullCompletedLevelsAtWorld(0)==Scenes.m_iLevelsPerWorld) {
			AchievementManager.Instance.achieve(eAchievement.CompleteWorld1);
		}
		
		if (fullCompletedLevelsAtWorld(1)==Scenes.m_iLevelsPerWorld) {
			AchievementManager.Instance.achieve(eAchievement.CompleteWorld2);
		}
		
		if (fullCompletedLevelsAtWorld(2)==Scenes.m_iLevelsPerWorld) {
			AchievementManager.Instance.achieve(eAchievement.CompleteWorld3);
		}
		
		if (fullCompletedLevelsAtWorld(3)==Scenes.m_iLevelsPerWorld) {
			AchievementManager.Instance.achieve(eAchievement.CompleteWorld4);
		}
		
		if (fullCompletedLevelsAtWorld(4)==Scenes.m_iLevelsPerWorld) {
			AchievementManager.Instance.achieve(eAchievement.CompleteWorld5);
		}
		
		// Mission achievements follow the one-based level numbers 15, 30, 45, 60 and 75.
		if (isLevelCompleted(15)) {
			AchievementManager.Instance.achieve(eAchievement.CompleteMission1);
		}
		if (isLevelCompleted(30)) {
			AchievementManager.Instance.achieve(eAchievement.CompleteMission2);
		}
		if (isLevelCompleted(45)) {
			AchievementManager.Instance.achieve(eAchievement.CompleteMission3);
		}
		if (isLevelCompleted(60)) {
			AchievementManager.Instance.achieve(eAchievement.CompleteMission4);
		}
		if (isLevelCompleted(75)) {
			AchievementManager.Instance.achieve(eAchievement.CompleteMission5);
		}
		
		bool l_bAllCollected = false;
		// Passing true counts the collectibles flag; the call further down passes false to count
		// miniCollectibles.
		int l_iTotalAllCollectedLevels = totalAllCollectedLevels (ref l_bAllCollected, true);
		
		if (l_iTotalAllCollectedLevels>=15) {
			AchievementManager.Instance.achieve(eAchievement.Ladybugs15);
		}
		if (l_iTotalAllCollectedLevels>=45) {
			AchievementManager.Instance.achieve(eAchievement.Ladybugs45);
		}
		if (l_iTotalAllCollectedLevels>=75) {
			AchievementManager.Instance.achieve(eAchievement.Ladybugs75);
		}
		
		l_bAllCollected = false;
		int l_iTotalAllCollectedFlies = totalAllCollectedLevels (ref l_bAllCollected, false);
		
		if (l_iTotalAllCollectedFlies>=1) {
			AchievementManager.Instance.achieve(eAchievement.Flies15);
		}
		if (l_iTotalAllCollectedFlies>=15) {
			AchievementManager.Instance.achieve(eAchievement.Flies45);
		}
		if (l_iTotalAllCollectedFlies>=30) {
			AchievementManager.Instance.achieve(eAchievement.Flies75);
		}
		
		int l_iTotalTimeBeats = totalTimeBeats ();
		
		if (l_iTotalTimeBeats>=5) {
			AchievementManager.Instance.achieve(eAchievement.Time15);
		}
		if (l_iTotalTimeBeats>=25) {
			AchievementManager.Instance.achieve(eAchievement.Time45);
		}
		if (l_iTotalTimeBeats>=50) {
			AchievementManager.Instance.achieve(eAchievement.Time75);
		}
		
		if (l_iTotalCompletedLevels==Scenes.m_iLevels) {
			
			float l_fTotalTime = totalTime();
			
			// Checked only when all levels are done, since totalTime also adds the times of
			// unfinished levels. 1080 is in the same units as the saved level times.
			if (l_fTotalTime<=1080f) {
				AchievementManager.Instance.achieve(eAchievement.TotalTimeRecord);
			}
		}
		
		if (totalColorChanges ()>=1000) {
			AchievementManager.Instance.achieve(eAchievement.ChangedColor1000);
		}
		
		// For example, 3 flies give 150 kcal, against 2000 distance giving 140 burnt, so the
		// achievement is awarded.
		if (l_oSaveData.m_iFliesEaten*CALORIES_PER_FLY > l_oSaveData.m_fTotalDistance * 0.07f) {
			AchievementManager.Instance.achieve(eAchievement.CaloriesBalance);
		}
		
		// Needs all four per-level counts to equal the number of levels.
		if (l_iTotalCompletedLevels ==Scenes.m_iLevels
		    && l_iTotalAllCollectedFlies ==Scenes.m_iLevels
		    && l_iTotalAllCollectedLevels==Scenes.m_iLevels
		    && l_iTotalTimeBeats ==Scenes.m_iLevels) {
			AchievementManager.Instance.achieve(eAchievement.RGBAgent);
		}
	}
	
	/// <summary>
	/// An else-if chain: each level number has one condition, and at most one achievement is
	/// checked per call.
	/// </summary>
	public static void checkSpecialAchievements (int _iLevel, int _iColorChanges, int _iFliesEaten, bool _bAllCollectibles, float _fTime, bool _bButtonUsed) {
		if (_iLevel == 10 && _iColorChanges==0) {
			AchievementManager.Instance.achieve(eAchievement.Level10NoColor);
		}
		else if (_iLevel == 24 && _bAllCollectibles && _fTime < 17.5f) {
			AchievementManager.Instance.achieve(eAchievement.Level24SpeedCollecter);
		}
		else if (_iLevel == 41 && !_bButtonUsed) {
			AchievementManager.Instance.achieve(eAchievement.Level41NoButton);
		}
		else if (_iLevel == 50 && _iColorChanges==0) {
			AchievementManager.Instance.achieve(eAchievement.Level50NoColor);
		}
		else if (_iLevel == 63 && _iFliesEaten==0) {
			AchievementManager.Instance.achieve(eAchievement.Level63NoFlies);
		}
		
		
	}
	
	/// <summary>
	/// Resets both outputs to 0, then adds up the per-level miniFlies and ladybugs counts.
	/// </summary>
	public static void getNumberOfCollectibles (ref int _iFlies, ref int _iLadybugs) {
		SaveData l_oSaveData = DataManager.Instance.savedData;
		_iFlies = 0;
		_iLadybugs = 0;
		
		for (int l_iLevel=0; l_iLevel<Scenes.m_iLevels; ++l_iLevel) {
			_iFlies += l_oSaveData.m_aoSinglePlayerLevels[l_iLevel].miniFlies;
			_iLadybugs += l_oSaveData.m_aoSinglePlayerLevels[l_iLevel].ladybugs;
		}
	}
}
