/*
 * Ranks an XP total against the ascending thresholds in rankLimits.
 */
using UnityEngine;

public class RankXPLevel
{

	static int[] rankLimits = new int[] {
		0,500, 
		1500,
		3000,
		5000,
		7500,
		10000,
		11000,
		12500,
		14000,
		16000,
		20000,
		25000,
		30000,
		40000,
		45000,
		50000,
		65000,
		80000,
		100000,
	};

	public static int currentMaxRankXP(int xp)
	{
		int rank = RankLevel(xp);
		if (rank < rankLimits.Length) {
			return rankLimits [rank];
		} else {
			return rankLimits[rank-1];
		}
	}
	public static int prevMaxRankXP(int xp)
	{
		int rank = RankLevel(xp);
		if (rank < rankLimits.Length) {
			return rankLimits [rank-1];
		} else {
			return rankLimits[rank-1];
		}
	}
	/// <summary>
	/// Rank is one plus the index of the last threshold not above the XP: 1600 gives rank 3, so the
	/// current max is 3000 and the previous max 1500; at 100000 and up both return 100000.
	/// </summary>
	public static int RankLevel(int XPLevels){
		int rank = 1;
		for (int i = 0; i<rankLimits.Length; i++) {
			if (XPLevels >= rankLimits [i]) {
				rank = i + 1;
			} else {
				break;
			}
		}
		return rank;
	}
}
