/*
 * Saves settings, lifetime stats and per-level progress through custom ISerializable keys.
 * SaveDataLevel holds one level's results. SaveData keeps one per level in an array sized by
 * Scenes.m_iLevels. GetObjectData writes flat named keys, with per-level keys suffixed by the
 * level index. The deserialization constructor reads the same keys back. Both methods then hand
 * the same SerializationInfo to AchievementManager for its own data. Key names and loop bounds
 * must match between the two methods, or loading throws on a missing key.
 */
using System;

using UnityEngine;
using System.Runtime.Serialization;

[Serializable]
public class SaveDataLevel
{	
	public bool completed = false;
	public bool collectibles = false;
	public bool miniCollectibles = false;
	
	public int ladybugs = 0;
	public int miniFlies = 0;
	public int spotted = 0;
	/// <summary>
	/// Positive infinity means no recorded time, so the first finish always counts as faster. For
	/// example, 42.5 is less than infinity.
	/// </summary>
	public float time = float.PositiveInfinity;
}

[Serializable]
public class SaveData : ISerializable
{	
	/* constructors */
	public SaveData()
	{		
		// The field initializer only creates an array of nulls. Filling every slot lets callers
		// use any index without a null check.
		for (int i=0; i<Scenes.m_iLevels; i++) {
			m_aoSinglePlayerLevels[i] = new SaveDataLevel();
		}
	}
	
	public SaveData( SerializationInfo info, StreamingContext ctxt ) 
	{	
		// The array is filled here too, because the loop further down writes into each element.
		for (int i=0; i<Scenes.m_iLevels; i++) {
			m_aoSinglePlayerLevels[i] = new SaveDataLevel();
		}
		
		// get the values from info and assign them to the appropriate properties	
		m_fMusicVolume = (float)info.GetValue( "musicVolume", typeof(float));
		// GetValue throws when a key is absent. Only qualityLevel below is guarded against that.
		m_fSoundVolume = (float)info.GetValue( "soundVolume", typeof(float));
		
		m_bFullScreen = (bool)info.GetValue( "fullScreen", typeof(bool));
		m_iResolutionWidth = (int)info.GetValue( "resolutionWidth", typeof(int));
		m_iResolutionHeight = (int)info.GetValue( "resolutionHeight", typeof(int));
		try {
			// Older data without this key falls back to 3. A fresh SaveData uses the initializer
			// value of 2.
			m_iQualityLevel = (int)info.GetValue( "qualityLevel", typeof(int));
		}
		catch ( Exception ) {
			m_iQualityLevel = 3;
		}
		
		m_fTotalDistance = (float)info.GetValue( "totalDistance", typeof(float));
		m_fTotalGameTime = (float)info.GetValue( "totalGameTime", typeof(float));
		m_iTimesSpotted = (int)info.GetValue( "timesSpotted", typeof(int));
		m_iMutationSwitchHits = (int)info.GetValue( "mutationSwitchHits", typeof(int));
		m_iFliesEaten = (int)info.GetValue( "fliesEaten", typeof(int));
		m_iFishesDisturbed = (int)info.GetValue( "fishesDisturbed", typeof(int));
		m_iColorChanges = (int)info.GetValue( "colorChanges", typeof(int));
		m_iBoxesUsed = (int)info.GetValue( "boxesUsed", typeof(int));
		
		// Keys are built per index, so level 0 reads "completed_0", "time_0" and so on. The loop
		// uses the current Scenes.m_iLevels, so every index up to it must exist in the data.
		for (int i=0; i<Scenes.m_iLevels; i++) {
			string si = i.ToString();
			
			m_aoSinglePlayerLevels[i].completed = (bool)info.GetValue( "completed_" + si, typeof(bool));
			m_aoSinglePlayerLevels[i].time = (float)info.GetValue( "time_" + si, typeof(float));

			m_aoSinglePlayerLevels[i].collectibles = (bool)info.GetValue( "collectibles_" + si, typeof(bool));
			m_aoSinglePlayerLevels[i].miniCollectibles = (bool)info.GetValue( "miniCollectibles_" + si, typeof(bool));
			
			m_aoSinglePlayerLevels[i].ladybugs = (int)info.GetValue( "ladybugs_" + si, typeof(int));
			m_aoSinglePlayerLevels[i].miniFlies = (int)info.GetValue( "miniFlies_" + si, typeof(int));
			m_aoSinglePlayerLevels[i].spotted = (int)info.GetValue( "spotted_" + si, typeof(int));
		}
		
		// Achievement entries are read from the same info after the level keys.
		AchievementManager.Instance.loadAchievementData( info );
	}
	
	/* global */
	public bool m_bFullScreen;
	public int m_iResolutionWidth;
	public int m_iResolutionHeight;	
	
	public float m_fMusicVolume = 0.7f;
	public float m_fSoundVolume = 0.7f;	
	public int m_iQualityLevel = 2;
	   
	public float m_fTotalDistance;
	public float m_fTotalGameTime;
	public int m_iTimesSpotted;
	public int m_iMutationSwitchHits;
	public int m_iFliesEaten;
	public int m_iFishesDisturbed;
	public int m_iColorChanges;
	public int m_iBoxesUsed;
	
	/* single player */
	public SaveDataLevel[] m_aoSinglePlayerLevels = new SaveDataLevel[Scenes.m_iLevels];
		
	/* methods */
	public void completeAll()
	{
		// Marks every level completed with a time of 100, then persists through DataManager.save.
		for (int i=0; i<Scenes.m_iLevels; i++) {
			m_aoSinglePlayerLevels[i].completed = true;
			m_aoSinglePlayerLevels[i].time = 100;
		}	
		
		DataManager.Instance.save();
	}
	
	public void GetObjectData( SerializationInfo info, StreamingContext ctxt )
	{
		info.AddValue( "musicVolume", m_fMusicVolume );
		info.AddValue( "soundVolume", m_fSoundVolume );
		
		info.AddValue( "fullScreen", m_bFullScreen );
		info.AddValue( "resolutionWidth", m_iResolutionWidth );
		info.AddValue( "resolutionHeight", m_iResolutionHeight );
		info.AddValue( "qualityLevel", m_iQualityLevel );
		
		info.AddValue( "totalDistance", m_fTotalDistance );
		info.AddValue( "totalGameTime", m_fTotalGameTime );
		info.AddValue( "timesSpotted", m_iTimesSpotted );
		info.AddValue( "mutationSwitchHits", m_iMutationSwitchHits );
		info.AddValue( "fliesEaten", m_iFliesEaten );
		info.AddValue( "fishesDisturbed", m_iFishesDisturbed );
		info.AddValue( "colorChanges", m_iColorChanges );
		info.AddValue( "boxesUsed", m_iBoxesUsed );
		
		for (int i=0; i<Scenes.m_iLevels; i++) {
			string si = i.ToString();
			
			info.AddValue( "completed_" + si, m_aoSinglePlayerLevels[i].completed );
			info.AddValue( "time_" + si, m_aoSinglePlayerLevels[i].time );
			
			info.AddValue( "collectibles_" + si, m_aoSinglePlayerLevels[i].collectibles );
			info.AddValue( "miniCollectibles_" + si, m_aoSinglePlayerLevels[i].miniCollectibles );
						
			info.AddValue( "ladybugs_" + si, m_aoSinglePlayerLevels[i].ladybugs );
			info.AddValue( "miniFlies_" + si, m_aoSinglePlayerLevels[i].miniFlies );
			info.AddValue( "spotted_" + si, m_aoSinglePlayerLevels[i].spotted );
		}
		
		// AchievementManager appends its entries to the same info, mirroring loadAchievementData
		// in the constructor.
		AchievementManager.Instance.saveAchievementData( info );
	}
}
