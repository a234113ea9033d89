/*
 * Shows up to ten leaderboard rows and the player's own rank and score. InitList must run before
 * ShowRankData, because it creates the ten rows that ShowRankData fills; each further call adds
 * ten more. ShowRankData hides rows past the end of the rank list, then UpdateMyInfo looks the
 * player up in the same score-sorted list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The leaderboard: the best rows, best first, and the player's own line.
/// </summary>
public class UIPopup_Ranking : UIPopup
{
	[SerializeField] GameObject contentsParent = null;
	[SerializeField] GameObject item = null;
	[SerializeField] Text myRank = null;
	[SerializeField] Text myScore = null;
	List<UIScrollItem_ResultCharacter> itemList = new List<UIScrollItem_ResultCharacter>();

	public void InitList()
	{
		for (int i = 0; i < 10; i++)
		{
			GameObject newItem = Instantiate(item);
			newItem.transform.SetParent(contentsParent.transform);
			itemList.Add(newItem.GetComponent<UIScrollItem_ResultCharacter>());
		}
	}

	public void ShowRankData()
	{
		List<RankDataManager.RankEntry> rankList = MonoBehaviourSingleton<RankDataManager>.instance.GetRankList();
		for (int i = 0; i < itemList.Count; i++)
		{
			itemList[i].gameObject.SetActive(i < rankList.Count);
			if (i < rankList.Count)
			{
				CharacterRankInfo info = new CharacterRankInfo();
				info.rank = i + 1;
				info.nickName = rankList[i].nickName;
				info.gem = rankList[i].score;
				itemList[i].SetInfo(0, info);
			}
		}
		UpdateMyInfo(Immortal<UserDataManager>.instance.GetUserKey());
	}

	public void UpdateMyInfo(string userKey)
	{
		int rank = MonoBehaviourSingleton<RankDataManager>.instance.RankOf(userKey);
		// RankOf gives 0 for an absent key, shown as "#-" with score 0. Rank 3 reads list index 2.
		myRank.text = rank > 0 ? "#" + rank : "#-";
		myScore.text = rank > 0 ? MonoBehaviourSingleton<RankDataManager>.instance.GetRankList()[rank - 1].score.ToString() : "0";
	}
}
