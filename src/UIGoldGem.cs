using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The top bar's gold, gem and rank point counters. The shown amounts move by the Refresh calls,
/// so they can lag behind the user data while a reward flies in.
/// </summary>
public class UIGoldGem : MonoBehaviour
{
	[SerializeField] GameObject gold = null;
	[SerializeField] Text goldAmount = null;
	[SerializeField] GameObject iconGold = null;
	[SerializeField] GameObject gem = null;
	[SerializeField] Text gemAmount = null;
	[SerializeField] Text rankPointAmount = null;
	int showGold = 0;
	int showRankPoint = 0;

	public void Show(bool gem, bool gold)
	{
		this.gem.SetActive(gem);
		this.gold.SetActive(gold);
		showGold = Immortal<UserDataManager>.instance.GetGold();
		goldAmount.text = showGold.ToString();
		gemAmount.text = Immortal<UserDataManager>.instance.GetGem().ToString();
		rankPointAmount.text = showRankPoint.ToString();
	}

	public void RefreshGold(int addGold)
	{
		showGold += addGold;
		goldAmount.text = showGold.ToString();
	}

	public void RefreshRankPoint(int addRankPoint)
	{
		showRankPoint += addRankPoint;
		rankPointAmount.text = showRankPoint.ToString();
	}

	public GameObject GetIconGold()
	{
		return iconGold;
	}
}
