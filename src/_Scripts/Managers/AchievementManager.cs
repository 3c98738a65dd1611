/*
 * Keeps one completed flag per eAchievement, built in enum order at Awake with a spaced-out name,
 * a description and a material from Resources. achieve marks an achievement and shows the unlock
 * popup; while the popup is running, it counts further unlocks as pending. update must be called
 * every frame to play the pending popups in turn. The flags are written to and read from a
 * SerializationInfo, under keys made from the enum names.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

/// <summary>
/// One achievement's display data and completion flag. completed starts false.
/// </summary>
public class AchievementData {
	public string name;
	public string description;
	public Material material;
	public bool completed;

	public AchievementData(string _sName, string _sDescription, Material _oMaterial) {
		name = _sName;
		description = _sDescription;
		material = _oMaterial;
	}
}

public class AchievementManager : MonoBehaviour {
	public GUIAnimationSimple m_oUnlockPopup;

	/// <summary>
	/// This list is indexed by (int)eAchievement, so it only lines up with the enum once Awake has
	/// filled it.
	/// </summary>
	[HideInInspector]
	public List<AchievementData> m_aoValues = new List<AchievementData>();

	/// <summary>
	/// The number of unlocks still waiting for the popup. The popup is started without being told
	/// which achievement it stands for.
	/// </summary>
	private int m_iPendingPopups = 0;

	// in the order of eAchievement: the conditions StatsHelper and Fish check
	private static readonly string[] s_asDescriptions = {
		"Complete 5 levels",
		"Complete every level of world 1 with all its flies, all its ladybugs and the time beaten",
		"Complete every level of world 2 with all its flies, all its ladybugs and the time beaten",
		"Complete every level of world 3 with all its flies, all its ladybugs and the time beaten",
		"Complete every level of world 4 with all its flies, all its ladybugs and the time beaten",
		"Complete every level of world 5 with all its flies, all its ladybugs and the time beaten",
		"Complete mission 1 (level 15)",
		"Complete mission 2 (level 30)",
		"Complete mission 3 (level 45)",
		"Complete mission 4 (level 60)",
		"Complete mission 5 (level 75)",
		"Collect all the ladybugs in 15 levels",
		"Collect all the ladybugs in 45 levels",
		"Collect all the ladybugs in all 75 levels",
		"Collect all the flies in a level",
		"Collect all the flies in 15 levels",
		"Collect all the flies in 30 levels",
		"Beat the time in 5 levels",
		"Beat the time in 25 levels",
		"Beat the time in 50 levels",
		"Complete all 75 levels with best times adding up to 18 minutes or less",
		"Change color 1000 times",
		"Gain more kcals eating flies than you burn walking",
		"Complete all 75 levels with all the flies, all the ladybugs and the time beaten",
		"Disturb a fish 25 times",
		"Complete level 10 without changing color",
		"Complete level 24 with all its ladybugs in less than 17.5 seconds",
		"Complete level 41 without stepping on a button",
		"Complete level 50 without changing color",
		"Complete level 63 without eating a fly",
	};

	private AchievementManager() { }

	private static AchievementManager instance = null;
	public static AchievementManager Instance {
		get {
			if (instance == null) {
				instance = GameObject.Find("AchievementManager").GetComponent<AchievementManager>();
			}
			return instance;
		}
	}

	void Awake() {
		foreach (eAchievement e in Enum.GetValues(typeof(eAchievement))) {
			string sName = e.ToString();
			// The description is looked up by the enum value, so the table needs one entry per
			// value in the same order. The material's resource name must equal the enum name.
			m_aoValues.Add(new AchievementData(sName.separateWords(true, true), s_asDescriptions[(int)e], Resources.Load<Material>("Achievements/" + sName)));
		}
	}

	public void achieve(eAchievement _iAchievement) {
		AchievementData oData = m_aoValues[(int)_iAchievement];
		// Calls for an achievement already completed do nothing, so callers may report a condition
		// every time it holds.
		if (oData.completed) {
			return;
		}
		oData.completed = true;

		// Example: three unlocks in one frame start the popup once and leave 2 pending. These play
		// one after another as each popup ends.
		if (m_oUnlockPopup.m_bActive) {
			++m_iPendingPopups;
		} else {
			m_oUnlockPopup.start();
		}
	}

	public void update() {
		m_oUnlockPopup.update();
		if (!m_oUnlockPopup.m_bActive && m_iPendingPopups > 0) {
			--m_iPendingPopups;
			m_oUnlockPopup.start();
		}
	}

	// a level ends (completed, restarted or left): check the achievements and save
	public void exitLevel() {
		// The checks run before the save, so any new unlocks are stored with it.
		StatsHelper.checkAchievements();
		DataManager.Instance.save();
	}

	public void saveAchievementData(SerializationInfo _oInfo) {
		for (int i = 0; i < m_aoValues.Count; ++i) {
			// Each key is "achievement_" plus the enum name, for example
			// achievement_CompleteLevels5. Renaming a value loses its saved flag.
			_oInfo.AddValue("achievement_" + (eAchievement)i, m_aoValues[i].completed);
		}
	}

	public void loadAchievementData(SerializationInfo _oInfo) {
		for (int i = 0; i < m_aoValues.Count; ++i) {
			// A key absent from the data throws SerializationException, and that achievement is
			// then left not completed.
			try {
				m_aoValues[i].completed = (bool)_oInfo.GetValue("achievement_" + (eAchievement)i, typeof(bool));
			}
			catch (SerializationException) {
				m_aoValues[i].completed = false;
			}
		}
	}
}
