/*
 * Shows the collected fly and ladybug totals and, for each rank in m_aoUnlocks, either UNLOCKED or
 * how many are still missing. initialize reads the totals once through StatsHelper and shows them
 * in full. Entering the page resets a timer, so update counts the figures up from zero over
 * m_fCountTime. Leaving the page jumps straight to the full totals.
 */
using System;
using UnityEngine;

/// <summary>
/// One rank. Both its fly count and its ladybug count must be reached to unlock it.
/// </summary>
[Serializable]
public class CollectibleUnlock
{
	public string m_sName;
	public int m_iFlies;
	public int m_iLadybugs;
}

// the "chameleon mode" page: the flies and ladybugs collected in all levels and the agent ranks they unlock,
// one rank a line on StateMainMenu's unlock texts; entering the page counts the totals up
public class CollectiblesMenu : MonoBehaviour
{
	public TextMesh m_oFlies;
	public TextMesh m_oLadybugs;
	public float m_fCountTime = 1f;
	/// <summary>
	/// Entry i writes to StateMainMenu's unlock text i, so that array needs at least as many
	/// entries as this one.
	/// </summary>
	public CollectibleUnlock[] m_aoUnlocks = new CollectibleUnlock[] {
		new CollectibleUnlock { m_sName = "Rookie agent", m_iFlies = 15, m_iLadybugs = 0 },
		new CollectibleUnlock { m_sName = "Field agent", m_iFlies = 30, m_iLadybugs = 5 },
		new CollectibleUnlock { m_sName = "Special agent", m_iFlies = 45, m_iLadybugs = 15 },
		new CollectibleUnlock { m_sName = "Secret agent", m_iFlies = 60, m_iLadybugs = 30 },
		new CollectibleUnlock { m_sName = "RGB agent", m_iFlies = 75, m_iLadybugs = 75 }
	};

	private int m_iFlies;
	private int m_iLadybugs;
	private float m_fTimer;

	public void initialize()
	{
		StatsHelper.getNumberOfCollectibles(ref m_iFlies, ref m_iLadybugs);
		show(1f);
	}

	public void enterCollectiblesMenu()
	{
		m_fTimer = 0f;
		show(0f);
	}

	public void update()
	{
		m_fTimer += Time.deltaTime;
		show(Mathf.Clamp01(m_fTimer / m_fCountTime));
	}

	public void exitCollectiblesMenu()
	{
		show(1f);
	}

	// the counts at _fProgress of the totals, and what they unlock
	private void show(float _fProgress)
	{
		// Example: 40 flies at progress 0.5 show as 20. RoundToInt rounds exact halves to the even
		// number.
		int iFlies = Mathf.RoundToInt(m_iFlies * _fProgress);
		int iLadybugs = Mathf.RoundToInt(m_iLadybugs * _fProgress);
		m_oFlies.text = iFlies.ToString();
		m_oLadybugs.text = iLadybugs.ToString();

		TextMesh[] aoTexts = StateMainMenu.Instance.m_aoUnlockTextMeshes;
		for (int i = 0; i < m_aoUnlocks.Length; i++)
		{
			// Example: Field agent needs 30 flies and 5 ladybugs. With 28 and 5 shown, the text
			// reads "2 flies to unlock". With 29 and 3, it reads "1 fly and 2 ladybugs to unlock".
			int iMissingFlies = Mathf.Max(0, m_aoUnlocks[i].m_iFlies - iFlies);
			int iMissingLadybugs = Mathf.Max(0, m_aoUnlocks[i].m_iLadybugs - iLadybugs);
			string sMissing = string.Empty;
			if (iMissingFlies > 0)
			{
				sMissing = iMissingFlies.ToString() + (iMissingFlies == 1 ? " fly" : " flies");
			}
			if (iMissingLadybugs > 0)
			{
				sMissing += (sMissing.Length > 0 ? " and " : string.Empty) + iMissingLadybugs.ToString() + (iMissingLadybugs == 1 ? " ladybug" : " ladybugs");
			}
			// A rank counts as unlocked exactly when neither count is missing, so during the
			// count-up a rank can turn to UNLOCKED on screen.
			bool bUnlocked = sMissing.Length == 0;
			aoTexts[i].text = m_aoUnlocks[i].m_sName + "\n" + (bUnlocked ? "UNLOCKED" : sMissing + " to unlock");
			aoTexts[i].color = bUnlocked ? GlobalData.Instance.m_oAchievedColor : GlobalData.Instance.m_oNotAchievedColor;
		}
	}
}
