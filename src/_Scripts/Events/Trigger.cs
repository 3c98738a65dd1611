/*
 * Runs a list of GameEvents when a collider enters, stays in or leaves this trigger volume, or
 * when started from code. tryToPlay checks tag, one-shot state and TriggerConditions; playEvents
 * then counts the play and registers undo events with CheckpointManager. With m_bTimeline set,
 * activation starts a clock in Update that fires each event at its m_fTime, wrapping every
 * m_fTimelineLength.
 */
using UnityEngine;

[System.Serializable]
public class Trigger : MonoBehaviour
{
	
	public eTrigger m_iType = eTrigger.OnEnter;
	public bool m_bOneShot = true;
	public bool m_bRollbackable = true;
	
	public bool m_bTimeline;
	public float m_fTimelineLength;
	public float m_fTimeMultiplier = 1;
	public bool m_bLoops;
	
	public string m_sTag;
	
	private float m_fTimer;
	
	public bool m_bActivated;
	
	public int m_iConditions;
	public TriggerCondition[] m_aoConditions;
	
	public int m_iEvents;
	public GameEvent[] m_aoEvents;

	public int m_iRollbackEvents;
	public GameEvent[] m_aoRollbackEvents;

	public int m_iPlayTimes;

    private bool tryToPlay(Collider collider)
	{
        for (int i = 0; i < m_aoEvents.Length; i++)
            DebugUtils.assert(!(m_aoEvents[i] == null), 
                "Event " + i + " of " + name + " is null.");
		

        // An empty tag accepts any collider; a one-shot trigger passes only while m_iPlayTimes is
        // 0, and every condition must hold, so an empty condition list passes.
        if ((string.IsNullOrEmpty(m_sTag) || collider.tag == m_sTag) && (!m_bOneShot || (m_bOneShot && m_iPlayTimes == 0)))
        {
            for (int i = 0; i < m_aoConditions.Length; i++)
                if (!m_aoConditions[i].isFullfilled(collider.gameObject))
                {
                    return false;
                }

            // Timeline events are not played here; setting m_bActivated lets Update fire them.
            if (!m_bTimeline)
            {
                for (int i = 0; i < m_aoEvents.Length; i++)
                    m_aoEvents[i].play(collider);
            }

            m_bActivated = true;
            return true;
        }

        return false;
	}
	public void playEvents(Collider collider)
	{
		bool played = tryToPlay(collider);

		if (played)
		{
			m_iPlayTimes++;
			m_fTimer = 0;

			// Registration order: the inverses of this trigger's events first, then
			// m_aoRollbackEvents.
			if (m_bRollbackable)
			{
				CheckpointManager.Instance.addTrigger(this);
				for (int i = 0; i < m_aoEvents.Length; i++)
				{
                    if (m_aoEvents[i].m_bEnableRollback)
					{
						GameEvent rollback = m_aoEvents[i].getRollback();
						if (rollback != null)
                            CheckpointManager.Instance.addEvent(rollback, collider);
					}	
				}

				for (int i = 0; i < m_aoRollbackEvents.Length; i++)
				{
                    CheckpointManager.Instance.addEvent(m_aoRollbackEvents[i], collider);
				}
			}
		}
		
	}
	
	private void resetEvents()
	{
		for (int i = 0; i < m_aoEvents.Length; i++)
		{
			m_aoEvents[i].m_bPlayed = false;
		}
	}
	
	/// <summary>
	/// Clears only activation and timeline played flags; m_iPlayTimes is kept, so a spent one-shot
	/// stays spent.
	/// </summary>
	public void reset()
	{
		m_bActivated = false;
		if (m_bTimeline)
			resetEvents();
    }
	
	private void Update()
	{
        if (m_bTimeline && m_bActivated && StateManager.Instance.isGamePlaying())
		{
			// Time scales by m_fTimeMultiplier and pauses while the game is not playing. Passing
			// the end wraps the clock and clears played flags, e.g. length 4, timer 3.9 plus 0.2
			// becomes 0.1.
			m_fTimer += Time.deltaTime * m_fTimeMultiplier;

			if (m_fTimer > m_fTimelineLength)
			{
				m_fTimer -= m_fTimelineLength;
				resetEvents();
			}
	
			for (int i = 0; i < m_aoEvents.Length; i++)
			{
                if (!m_aoEvents[i].m_bPlayed && m_fTimer > m_aoEvents[i].m_fTime)
				{
					m_aoEvents[i].m_bPlayed = true;
                    m_aoEvents[i].play(null, m_fTimer - m_aoEvents[i].m_fTime);
				}
			}
		}
	}
	
	public void setAtTime(float _fTime)
	{
		if (m_bTimeline && m_bLoops && m_bActivated)
		{
			// Maps absolute time into the cycle, e.g. time 10, multiplier 1, length 4 gives 2;
			// only looping, active timelines respond.
			m_fTimer = Mathf.Repeat(_fTime * m_fTimeMultiplier, m_fTimelineLength);
            for (int i = 0; i < m_aoEvents.Length; i++)
            {
                m_aoEvents[i].playAt(null, m_fTimer, m_fTimelineLength);
            }
		}
    }
	
	private void Awake()
	{
        if (m_iType == eTrigger.Always)
            m_bActivated = true;

        // A non-looping timeline gets a length so large that the wrap effectively never happens.
        if (m_bTimeline && !m_bLoops)
            m_fTimelineLength = 99999.0f;
    }

    public void manualTrigger()
    {
        // Timelines start without tag, condition or play-count checks and without rollback
        // registration; other triggers go through playEvents with a null collider.
        if (m_bTimeline)
        {
            m_bActivated = true;
        }
        else
        {
            playEvents(null);
        }
    }

     public void manualStop()
    {
        if (m_bTimeline)
        {
            m_bActivated = false;
        }
    }

	private void OnTriggerEnter(Collider collider)
	{
        // Acts only when the two colliders' bounds actually overlap.
        if (gameObject.collider.bounds.Intersects(collider.bounds))
		{
            if (m_iType == eTrigger.OnEnter)
            {
                playEvents(collider);
            }
            gameObject.SetActive(true);
		}
	}
	
	private void OnTriggerStay(Collider collider)
	{
        if (m_iType == eTrigger.OnStay)
		{
			playEvents(collider);
		}
	}
	
	private void OnTriggerExit(Collider collider)
	{
        if (m_iType == eTrigger.OnExit)
		{
			playEvents(collider);
		}
	}
}
