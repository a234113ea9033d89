using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The gold shop: one row a product, with its name, amount, bonus and price. Nothing is bought
/// here: billing is not part of this program.
/// </summary>
public class UIPopup_Shop : UIPopup
{
	[SerializeField] GameObject contentsParent = null;
	[SerializeField] GameObject item = null;
	List<GameObject> itemList = new List<GameObject>();

	public void InitList()
	{
		foreach (var one in Singleton<TableManager>.instance.ShopProductList)
		{
			GameObject newItem = Instantiate(item);
			newItem.transform.SetParent(contentsParent.transform);
			newItem.SetActive(true);
			itemList.Add(newItem);
		}
	}

	public void Open()
	{
		int i = 0;
		foreach (var one in Singleton<TableManager>.instance.ShopProductList)
		{
			Transform row = itemList[i++].transform;
			LanguageInfo t = Singleton<TableManager>.instance.GetLanguageWord(one.Value.Name, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
			row.Find("name").GetComponent<Text>().text = t != null ? t.Text : "no data";
			row.Find("amount").GetComponent<Text>().text = one.Value.Amount.ToString();
			row.Find("bonus").GetComponent<Text>().text = "+" + one.Value.BonusAmount;
			row.Find("price").GetComponent<Text>().text = one.Value.Price.ToString();
		}
	}
}
