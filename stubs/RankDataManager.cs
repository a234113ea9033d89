// Stand-in for the leaderboard server: keeps the entries that AddScore puts in (the host's and the
// tests' way to feed it), ranks them by score and answers the user's rank before and after the
// last change. 0 means unranked.
using System;
using System.Collections.Generic;
using System.Linq;

public class RankDataManager : MonoBehaviourSingleton<RankDataManager>
{
	[Serializable]
	public class RankEntry
	{
		public string userKey;
		public string nickName;
		public int score;
	}

	List<RankEntry> entries = new List<RankEntry>();
	int myRankPrev = 0;

	public int GetMyRank => RankOf(Immortal<UserDataManager>.instance.GetUserKey());
	public int GetMyRankPrev => myRankPrev;

	public void AddScore(string userKey, string nickName, int score)
	{
		myRankPrev = GetMyRank;
		entries.RemoveAll(entry => entry.userKey == userKey);
		entries.Add(new RankEntry { userKey = userKey, nickName = nickName, score = score });
	}

	/// <summary>The entries, best score first.</summary>
	public List<RankEntry> GetRankList()
	{
		return entries.OrderByDescending(entry => entry.score).ToList();
	}

	public int RankOf(string userKey)
	{
		return GetRankList().FindIndex(entry => entry.userKey == userKey) + 1;
	}
}
