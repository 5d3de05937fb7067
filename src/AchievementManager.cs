using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Achievements and the stats behind them. They are kept here and printed as they change.
/// </summary>
public class AchievementManager : MonoBehaviour
{
	public enum AchieveList
	{
		CHEATER,
		RETRO_HEAD,
		ACH_RADEN,
	}

	public static AchievementManager instance;

	public HashSet<AchieveList> unlocked = new HashSet<AchieveList>();
	public int continueCount;
	public int neptuneCount;
	public int storyCount;
	public int vsCount;

	void Awake()
	{
		instance = this;
	}

	public void UnlockAchievement(AchieveList achievement)
	{
		if (unlocked.Add(achievement))
			print("achievement unlocked: " + achievement);
	}

	// Continues are counted within one arcade run.
	public void ContinueReset()
	{
		continueCount = 0;
	}

	public void ContinueIncrement()
	{
		continueCount++;
		print("continues: " + continueCount);
	}

	public void NeptuneIncrement()
	{
		neptuneCount++;
		print("versus matches on Neptune: " + neptuneCount);
	}

	public void StoryIncrement()
	{
		storyCount++;
		print("arcade runs won: " + storyCount);
	}

	public void VSIncrement()
	{
		vsCount++;
		print("versus matches won: " + vsCount);
	}
}
