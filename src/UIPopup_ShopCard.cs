/*
 * InitList builds one card for each chest shop table entry and flags the entries whose first price
 * type is showAds; Open refreshes every card. Awake registers ProcessMessage with the message hub.
 * From then on, AccuieCardCharacter messages update the cards whose item number matches param1,
 * but only while this popup's own object is active.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The card shop: one card a product of the card shop table.
/// </summary>
public class UIPopup_ShopCard : UIPopup
{
	[SerializeField] GameObject contentsParent = null;
	[SerializeField] GameObject item = null;
	List<UIScrollItem_CardShopItem> itemList = new List<UIScrollItem_CardShopItem>();

	void Awake()
	{
		Immortal<UIMessageProcess>.instance.AddListener(ProcessMessage);
	}

	public void InitList()
	{
		foreach (var one in Singleton<TableManager>.instance.ChestShopProductList)
		{
			GameObject newItem = Instantiate(item);
			newItem.transform.SetParent(contentsParent.transform);
			newItem.SetActive(true);
			UIScrollItem_CardShopItem card = newItem.GetComponent<UIScrollItem_CardShopItem>();
			card.InitItem(one.Value, one.Value.PriceType1 == ItemPriceType.showAds);
			itemList.Add(card);
		}
	}

	public void Open()
	{
		foreach (UIScrollItem_CardShopItem card in itemList)
			card.RefreshItem();
	}

	public void ProcessMessage(UIMessage message)
	{
		if (gameObject.activeSelf == false || message.messageID != UIMessageDefine.AccuieCardCharacter)
			return;

		foreach (UIScrollItem_CardShopItem card in itemList)
		{
			// Every matching card is updated, not just the first.
			if (card.GetItemNo() == message.param1)
				card.UpdateCardAmount(message.param2, message.param3);
		}
	}
}
