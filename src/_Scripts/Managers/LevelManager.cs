/*
 * Lazily created singleton holding per-level scene data. initialize finds the start and end
 * markers, the optional security cameras, the camera attractors, the triggers, the non-enemy path
 * followers and the collectible count. It must run before start, update or setAtTime use that
 * data. update checks each player against the end zone and polls the security cameras, pushing
 * StateLevelCompleted or StateSpotted onto StateManager. setAtTime moves triggers, path followers
 * and enemies to a given time.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelManager
{
	private static LevelManager instance = null;
	public static LevelManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new LevelManager();
			}
			return instance;
		}
	}

	[HideInInspector]
	public Transform m_oStart = null;
	[HideInInspector]
	public Transform m_oEnd = null;
	[HideInInspector]
	public int m_iCollectibles = 0;

	SecurityCameras m_oSecurityCameras = null;

	[HideInInspector]
	public CameraAttractor[] m_aoCameraAttractors = new CameraAttractor[0];

	[HideInInspector]
	public Trigger[] m_aoTriggers = new Trigger[0];

	[HideInInspector]
	public List<PathFollower> m_aoPathFollowers = new List<PathFollower>();

	private LevelManager()
	{
	}

	public void initialize()
	{
		GameObject oStart = GameObject.Find("startLevel");
		if (oStart != null)
		{
			m_oStart = oStart.transform;
		}
		else
		{
			DebugUtils.logError("no game with startLevel tag exists");
		}

		GameObject oEnd = GameObject.Find("endLevel");
		if (oEnd != null)
		{
			// The level end is the root of the object named endLevel, not that object itself.
			oEnd = oEnd.transform.root.gameObject;
			m_oEnd = oEnd.transform;
		}
		else
		{
			DebugUtils.logError("no game with endLevel tag exists");
		}

		GameObject oSecurityCamerasManager = GameObject.Find("securityCamerasManager");
		if (oSecurityCamerasManager)
		{
			m_oSecurityCameras = oSecurityCamerasManager.GetComponent<SecurityCameras>();
		}

		GameObject[] aoCameraAttractors = GameObject.FindGameObjectsWithTag("cameraAttractor");
		m_aoCameraAttractors = new CameraAttractor[aoCameraAttractors.Length];
		for (int i = 0; i < m_aoCameraAttractors.Length; ++i)
		{
			// An entry stays null when a tagged object has no CameraAttractor.
			CameraAttractor oCameraAttractor = aoCameraAttractors[i].GetComponent<CameraAttractor>();
			m_aoCameraAttractors[i] = oCameraAttractor;
		}

		m_aoTriggers = Object.FindObjectsOfType(typeof(Trigger)) as Trigger[];

		PathFollower[] aoObjectsToUpdate = Object.FindObjectsOfType(typeof(PathFollower)) as PathFollower[];
		m_aoPathFollowers.Clear();
		for (int i = 0; i < aoObjectsToUpdate.Length; ++i)
		{
			// Path followers with an Enemy anywhere in their hierarchy are left out of this list.
			if(UnityUtils.getComponentInHierarchySmartly<Enemy>(aoObjectsToUpdate[i].gameObject) == null)
			{
				m_aoPathFollowers.Add(aoObjectsToUpdate[i]);
			}
		}

		// Counts only the objects tagged collectible that are active when initialize runs.
		m_iCollectibles = GameObject.FindGameObjectsWithTag("collectible").Length;
	}

	public void initializeSecurityCameras()
	{
		if (m_oSecurityCameras != null)
		{
			m_oSecurityCameras.initialize();
		}
	}

	public bool isCollectiblePicked(int i)
	{
		// i is zero-based while the names start at 1, so i 0 looks for "medalPickable_1".
		// GameObject.Find skips inactive objects, so a deactivated pickable counts as picked; an i
		// at or past m_iCollectibles gives false.
		return (i < m_iCollectibles && (GameObject.Find("medalPickable_" + (i + 1)) == null));
	}

	public void resetSecurityCameras()
	{
		if (m_oSecurityCameras)
		{
			m_oSecurityCameras.start();
		}
	}

	public void start()
	{
		// Players are moved to the start marker before the cameras are reset.
		PlayerManager.Instance.setPlayersAt(m_oStart, true);

		resetSecurityCameras();
	}

	public void update()
	{
		Player[] aoPlayers = PlayerManager.Instance.m_aoPlayers;

		for (int i = 0; i < aoPlayers.Length; ++i)
		{
			if (aoPlayers[i].m_oCurrentCollider.tag == "endLevel")
			{
				StateManager.Instance.addState(StateLevelCompleted.Instance);
				PlayerManager.Instance.playAnimation(ePlayerAnimations.Win);
			}
		}

		if (m_oSecurityCameras)
		{
			int iCharacterSpotted = -1;
			// The camera update writes the spotted player's index into iCharacterSpotted, which is
			// then used to index aoPlayers.
			bool bIsCharacterSpotted = m_oSecurityCameras.update(ref iCharacterSpotted);
			if (bIsCharacterSpotted)
			{
				StateSpotted.Instance.setSpotted(aoPlayers[iCharacterSpotted], m_oSecurityCameras.gameObject);
				StateManager.Instance.addState(StateSpotted.Instance);
			}
		}
	}

	private void setObjectsAtTime(float _fTime)
	{
		for (int i = 0; i < m_aoTriggers.Length; ++i)
		{
			m_aoTriggers[i].setAtTime(_fTime);
		}

		for (int i = 0; i < m_aoPathFollowers.Count; ++i)
		{
			// Followers flagged for manual update keep their current position.
			if (!m_aoPathFollowers[i].m_bManualUpdate)
			{
				m_aoPathFollowers[i].updatePathPositionInTime(_fTime);
			}
		}
	}

	public void playStopEnemiesAndPlayers(bool _bPlay, bool _bPlayerNo = false)
	{
		// Speed 1 resumes and 0 freezes animators; _bPlayerNo true leaves player animators
		// untouched and affects only enemies.
		if (_bPlay)
		{
			if (!_bPlayerNo)
				UnityUtils.setAllAnimatorsSpeed("player", 1.0f);
			UnityUtils.setAllAnimatorsSpeed("enemy", 1.0f);
		}
		else
		{
			if (!_bPlayerNo)
				UnityUtils.setAllAnimatorsSpeed("player", 0.0f);
			UnityUtils.setAllAnimatorsSpeed("enemy", 0.0f);
		}
	}

	public void setAtTime(float _fTime)
	{
		setObjectsAtTime(_fTime);

		EnemyManager.Instance.setAtTime(_fTime);
	}
}
