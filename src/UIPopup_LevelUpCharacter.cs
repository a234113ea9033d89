/*
 * Builds one row for each level of the character picked in the first active
 * UIPopupCharacterSelect, cloning the template item under contentsParent. Open first destroys the
 * rows of the previous call, then walks levels from 1 upward until the table gives no ability
 * info, so the row count follows the table. An active UIPopupCharacterSelect must exist when Open
 * runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists each level of the character selected in the character popup: HP, damage, the cards and
/// the gold that level needs.
/// </summary>
public class UIPopup_LevelUpCharacter : UIPopup
{
	[SerializeField] GameObject contentsParent = null;
	[SerializeField] GameObject item = null;
	List<GameObject> itemList = new List<GameObject>();

	public void Open()
	{
		foreach (GameObject oldItem in itemList)
			Destroy(oldItem);
		itemList.Clear();

		int characterNo = FindObjectOfType<UIPopupCharacterSelect>().GetSelectCharacterNo();
		TableCharacterAbilityInfo info;
		// If level 1 has no info, the list is empty. A missing level ends the list there, even if
		// higher levels exist.
		for (int lv = 1; (info = Singleton<TableManager>.instance.GetCharacterAbilityInfo(characterNo, lv)) != null; lv++)
		{
			GameObject newItem = Instantiate(item);
			newItem.transform.SetParent(contentsParent.transform);
			newItem.SetActive(true);
			newItem.transform.Find("lv").GetComponent<Text>().text = lv.ToString();
			newItem.transform.Find("hp").GetComponent<Text>().text = info.hp.ToString();
			newItem.transform.Find("damage").GetComponent<Text>().text = info.damage.ToString();
			newItem.transform.Find("amount").GetComponent<Text>().text = info.upgradeNeedAmount.ToString();
			newItem.transform.Find("price").GetComponent<Text>().text = info.Price.ToString();
			itemList.Add(newItem);
		}
	}
}
