/*
 * Keeps the scene's checkpoints and everything needed to return the level to the last one reached.
 * Awake collects the CheckpointArrow child of each object tagged "checkpoint" and every
 * Checkpointable in the scene. activateCheckpoint marks a checkpoint and clears the rollback
 * lists. It then snapshots the play timer, path follower progress, players, rats and the
 * transforms of the Checkpointables. Until the next activation, other code records triggers and
 * events through addTrigger and addEvent. rollback undoes those records and restores the snapshot.
 */
using UnityEngine;
using System.Collections.Generic;

public class CheckpointManager : MonoBehaviour {

	/**
	 * Singleton
	 */
	static private CheckpointManager instance = null;

	/// <summary>
	/// Looked up by the object name "CheckpointManager" on first use, then cached.
	/// </summary>
	static public CheckpointManager Instance {
		get {
			if (instance == null) {
				instance = GameObject.Find("CheckpointManager").GetComponent<CheckpointManager>();
			}
			return instance;       
		}
	}

	private CheckpointManager () {
	}

	// HELPERS **************************************************************************
	// list of lists where we save every trigger with its event to rollback
	private List<Trigger> m_aoRollbackTriggers = new List<Trigger>();
	/// <summary>
	/// The events list and the colliders list grow together in addEvent, so index i in each comes
	/// from the same call.
	/// </summary>
	private List<GameEvent> m_aoRollbackEvents = new List<GameEvent>();
	private List<Collider> m_aoRollbackColliders = new List<Collider>();
	
	/// <summary>
	/// Allocated on the first activation that finds path followers, then reused on later
	/// activations.
	/// </summary>
	float[] m_afPathFollowerPercentages = new float[0];
	// Checkpointable **********************************************************************
	[HideInInspector]
	private Checkpointable[] m_aoCheckpointables = new Checkpointable[0];
	[HideInInspector]
	private TransformData[] m_aoCheckpointableSaved = new TransformData[0];

	// checkpoints on the level *****************************************************
	[HideInInspector]
	public List<GameObject> m_aoCheckpoints;
	// array with the initial enabled info of each checkpoints and the one to save when a checkpoint is got
	[HideInInspector]
	public bool[] m_abCheckpointsEnabled;

	// current checkpointdistance to enable a checkpoint *********************************
	
	public float m_fEnableDistance = 1.5f;
	
	/// <summary>
	/// -1 means no checkpoint has been reached; rollback then leaves the players where they are
	/// before restoring state.
	/// </summary>
	[HideInInspector]
	public int m_iCurrentCheckpoint = -1;

	private float m_fCheckpointTime;
	// Use this for initialization
	void Awake () {
		// m_aoCheckpoints and m_abCheckpointsEnabled share the order returned by the tag search.
		GameObject[] l_aoCheckpointsArray = GameObject.FindGameObjectsWithTag ("checkpoint");
		for (int i = 0; i < l_aoCheckpointsArray.Length; ++i) {
			m_aoCheckpoints.Add(UnityUtils.findChild(l_aoCheckpointsArray[i], "CheckpointArrow"));
		}
		m_abCheckpointsEnabled = new bool[m_aoCheckpoints.Count];

		
		m_aoCheckpointables = FindObjectsOfType(typeof(Checkpointable)) as Checkpointable[];
		m_aoCheckpointableSaved = new TransformData[m_aoCheckpointables.Length];
		for (int i = 0; i < m_aoCheckpointableSaved.Length; ++i) {
			m_aoCheckpointableSaved[i] = new TransformData();
		}
	}
	

	// erase the last saved data of the previous checkpoints
	private void eraseLastData () {
		m_aoRollbackEvents.Clear();
		m_aoRollbackColliders.Clear();
		m_aoRollbackTriggers.Clear();
	}

	public void addTrigger (Trigger _oTrigger) {
		m_aoRollbackTriggers.Add(_oTrigger);
	}
	
	/// <summary>
	/// Adds to both lists, so replaying pairs each event with its collider.
	/// </summary>
	public void addEvent (GameEvent _oEvent, Collider _oCollider) {
		m_aoRollbackEvents.Add (_oEvent);
		m_aoRollbackColliders.Add(_oCollider);
	}
	
	// To reset the level without destroying this object
	public void initialize () {
		// Resets the checkpoints to idle and clears the rollback lists. The saved snapshots stay
		// as they are.
		m_iCurrentCheckpoint = -1;
		// set all the checkpoints insactive (could set level as player wants)
		for (int i = 0; i < m_abCheckpointsEnabled.Length; ++i) {
			m_abCheckpointsEnabled[i] = false;
			m_aoCheckpoints[i].GetComponent<Animation>().Play ("Idle");
			m_aoCheckpoints[i].GetComponent<LookAtTarget>().enabled = true;
		}
		eraseLastData ();
	}

	public void activateCheckpoint (GameObject _oCheckpoint) {
		// The time is taken even for a null checkpoint, so a null call re-snapshots the current
		// state without changing the current checkpoint.
		m_fCheckpointTime = StatePlay.Instance.m_fPlayTimer;

		if (_oCheckpoint != null) {
			_oCheckpoint = UnityUtils.findChild(_oCheckpoint, "CheckpointArrow");
			int i = m_aoCheckpoints.IndexOf (_oCheckpoint);
			// An already enabled checkpoint returns here, before any snapshot, so the earlier
			// snapshot stays in place.
			if (m_abCheckpointsEnabled[i]) {
				// If npc ends the forecast in rewind...
				return;
			}
			m_iCurrentCheckpoint = i;
			m_abCheckpointsEnabled[i] = true;
			// deleting the forecast start from the last checkpoint
			eraseLastData();
		}

		List<PathFollower> l_aoPathFollowers = LevelManager.Instance.m_aoPathFollowers;
		if (l_aoPathFollowers.Count > 0) {
			if (m_afPathFollowerPercentages.Length == 0) {
				m_afPathFollowerPercentages = new float[l_aoPathFollowers.Count];
			}

			for (int i = 0; i < m_afPathFollowerPercentages.Length; ++i) {
				m_afPathFollowerPercentages[i] = l_aoPathFollowers[i].getPercentage();
			}
		}

		Player[] l_aoPlayers = PlayerManager.Instance.m_aoPlayers;
		for (int i = 0; i < l_aoPlayers.Length; ++i) {
			l_aoPlayers[i].saveCheckpointData();
		}

		// Rats are searched for at each activation rather than cached in Awake.
		Rat[] l_aoRats = FindSceneObjectsOfType(typeof(Rat)) as Rat[];
		for (int i = 0; i < l_aoRats.Length; ++i) {
			l_aoRats[i].saveRatPercentage();
		}

		// Saved entries share indices with m_aoCheckpointables, so rollback restores each
		// transform to its own object.
		for (int i = 0; i < m_aoCheckpointables.Length; ++i) {
			m_aoCheckpointableSaved[i].position = m_aoCheckpointables[i].transform.position;
			m_aoCheckpointableSaved[i].rotation = m_aoCheckpointables[i].transform.rotation;
			m_aoCheckpointableSaved[i].scale = m_aoCheckpointables[i].transform.localScale;
		}
	}
	
	public void update () {
	}
	
	public void rollback () {
		if (m_iCurrentCheckpoint >= 0) {
			PlayerManager.Instance.setPlayersAt (m_aoCheckpoints[m_iCurrentCheckpoint].transform, true);
		}
		for (int i=0; i<PlayerManager.Instance.m_aoPlayers.Length; ++i) {
			PlayerManager.Instance.m_aoPlayers[i].startCheckpoint ();
		}
		
		// Events are replayed newest first, so later changes are undone before earlier ones.
		for (int i=m_aoRollbackEvents.Count-1; i>=0; --i) {
			m_aoRollbackEvents[i].play(m_aoRollbackColliders[i], 0);
		}
		
		for (int i=0; i<m_aoRollbackTriggers.Count; ++i) {
			m_aoRollbackTriggers[i].reset();
			// After the reset, the trigger's play count is lowered by one, so a play since the
			// checkpoint does not count.
			m_aoRollbackTriggers[i].m_iPlayTimes = m_aoRollbackTriggers[i].m_iPlayTimes - 1;
		}

		// The lists are cleared after undoing, so a second rollback does not replay the same
		// events.
		eraseLastData ();

		LevelManager.Instance.resetSecurityCameras ();

		EnemyManager.Instance.afterCheckpoint ();

		LevelManager.Instance.setAtTime (m_fCheckpointTime);

		List<PathFollower> l_aoPathFollowers = LevelManager.Instance.m_aoPathFollowers;
		// This loops over the saved array, so path followers are restored only after a snapshot
		// has been taken.
		for (int i = 0; i < m_afPathFollowerPercentages.Length; ++i) {
			l_aoPathFollowers[i].updatePathPosition(m_afPathFollowerPercentages[i]);
		}

		Player[] l_aoPlayers = PlayerManager.Instance.m_aoPlayers;
		for (int i = 0; i < l_aoPlayers.Length; ++i) {
			l_aoPlayers[i].loadCheckpointData();
		}

		for (int i = 0; i < m_aoCheckpointables.Length; ++i) {
			m_aoCheckpointables[i].transform.position = m_aoCheckpointableSaved[i].position;
			m_aoCheckpointables[i].transform.rotation = m_aoCheckpointableSaved[i].rotation;
			m_aoCheckpointables[i].transform.localScale = m_aoCheckpointableSaved[i].scale;
		}
	}
}
