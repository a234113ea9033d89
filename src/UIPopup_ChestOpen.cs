using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows each reward of an opened chest (goods icon and amount) and gives it to the user: gold to
/// the gold, a character's cards to its card amount.
/// </summary>
public class UIPopup_ChestOpen : UIPopup
{
	[SerializeField] GameObject contentsParent = null;
	[SerializeField] GameObject item = null;
	List<GameObject> itemList = new List<GameObject>();
	List<GameObject> goodsList = new List<GameObject>();

	public void Open(FindChestList reward)
	{
		ClosePopup();
		foreach (FindChestInfo info in reward.list)
		{
			GameObject newItem = Instantiate(item);
			newItem.transform.SetParent(contentsParent.transform);
			newItem.SetActive(true);
			itemList.Add(newItem);
			GameObject goods = MonoBehaviourSingleton<UIGoodsList>.instance.SetGoodsItem(newItem.transform.Find("goods").gameObject, info.goods);
			goods.SetActive(true);
			goodsList.Add(goods);
			newItem.transform.Find("amount").GetComponent<Text>().text = "x" + info.Amount;

			if (info.ItemType == GameObjectType.gold)
			{
				Immortal<UserDataManager>.instance.AddGold(info.Amount);
				MonoBehaviourSingleton<UIManager>.instance.GetGoldGem.RefreshGold(info.Amount);
			}
			else if (info.ItemType == GameObjectType.character)
			{
				Immortal<UserDataManager>.instance.AddCharacterCardAmount(info.Item, info.Amount);
			}
		}
	}

	public override void ClosePopup()
	{
		foreach (GameObject goods in goodsList)
			MonoBehaviourSingleton<UIGoodsList>.instance.ReturnGoodsItem(goods);
		foreach (GameObject oldItem in itemList)
			Destroy(oldItem);
		goodsList.Clear();
		itemList.Clear();
	}
}
