/*
 * One entry of the card shop list, offering a character card pack either for gold or for watching
 * a rewarded ad. InitItem stores the table row and sets the name and character preview, and
 * RefreshItem picks which single button to show from the product's saved state. Both purchase
 * paths end in GetCard, which adds the cards, posts a message about the gain, marks the product as
 * taken and refreshes the entry half a second later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using System;

public class UIScrollItem_CardShopItem : MonoBehaviour
{
	[SerializeField]
	private GameObject character;
	[SerializeField]
	private Text ItemName;
	[SerializeField]
	private Text itemAmount;

	[SerializeField]
	private GameObject buttonEnable;
	[SerializeField]
	private GameObject buttonEnableAds;
	[SerializeField]
	private GameObject buttonDisable;
	[SerializeField]
	private GameObject buttonBuy;
	[SerializeField]
	private Text buyPrice;
	[SerializeField]
	private Image buyPriceIcon;

	/// <summary>
	/// Table row set by InitItem; every other method reads it, so InitItem must run first.
	/// </summary>
	TableChestShopInfo info;

	GameObject Item;
	bool enableOpenChest = false;
	bool setForceFreeItem = false;
	bool startTimer = false;
	float waitTimesecond;
	double pauseTime;
	double pausedTime;
	GameObject createGoods = null;
	Coroutine waitCoroutine;
	/// <summary>
	/// Makes RefreshItem offer the ad button instead of the gold buy button.
	/// </summary>
	bool isAdsCard = false;
	bool showAdsFlag = false;

	void Start()
	{
	}

	void Update()
	{
	}

	public int GetProductNo()
	{
		return info.ProductNo;
	}

	public int GetItemNo()
	{
		return info.Item;
	}

	public void InitItem(TableChestShopInfo info, bool adsCard = false)
	{
		this.info = info;
		showAdsFlag = false;
		isAdsCard = adsCard;

		// Falls back to the text no data when the name has no entry for the current language.
		LanguageInfo languageInfo = Singleton<TableManager>.instance.GetLanguageWord(info.Name, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
		if (languageInfo != null)
		{
			ItemName.text = languageInfo.Text;
			ItemName.fontSize = languageInfo.FontSize;
		}
		else
		{
			ItemName.text = "no data";
		}
        
		// The character table is indexed directly by the item number.
		TableCharacterInfo characterInfo = Singleton<TableManager>.instance.CharacterList[info.Item];
		if (characterInfo != null)
		{
			character.GetComponent<UIScrollItem_Character>().InitItem(0, characterInfo);
			character.GetComponent<UIScrollItem_Character>().RefreshItem(0);
		}
	}

	public void RefreshItem()
	{
		showAdsFlag = false;
		this.gameObject.transform.localScale = Vector3.one;
		character.GetComponent<UIScrollItem_Character>().RefreshItem(0);
		LanguageInfo languageInfo = Singleton<TableManager>.instance.GetLanguageWord(info.Name, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
		if (languageInfo != null)
		{
			ItemName.text = languageInfo.Text;
			ItemName.fontSize = languageInfo.FontSize;
		}
		else
		{
			ItemName.text = "no data";
		}

		// All four buttons are hidden and exactly one is shown again: the disabled button when the
		// product state is 1, as set by GetCard, otherwise the ad or the gold buy button.
		buttonEnable.SetActive(false);
		buttonEnableAds.SetActive(false);
		buttonDisable.SetActive(false);
		buttonBuy.SetActive(false);

		itemAmount.text = "x" + info.Amount1.ToString();

		if (isAdsCard == true)
		{
			itemAmount.text = "x" + info.Amount1.ToString();
			if (Immortal<UserDataManager>.instance.GetShopCardState(info.ProductNo) == 1)
			{
				buttonDisable.SetActive(true);
			}
			else
			{
				buttonEnableAds.SetActive(true);
			}
		}
		else
		{
			if (Immortal<UserDataManager>.instance.GetShopCardState(info.ProductNo) == 1)
			{
				buttonDisable.SetActive(true);
			}
			else
			{
				buttonBuy.SetActive(true);
				buyPrice.text = info.Price1.ToString();
				buyPriceIcon.sprite = MonoBehaviourSingleton<UIConfig>.instance.goldIcon;
			}
		}
	}

	public void OnOpenAdsCard()
	{
		MonoBehaviourSingleton<FireBaseHighscore>.instance.LogEvent("Ads_CardShopStart");
		MonoBehaviourSingleton<UIManager>.instance.GetPopup.ShowLoadingUI(true);
		// The loading overlay stays up until the ad reports back; only result 1 grants the card.
		MonoBehaviourSingleton<AdManager>.instance.ShowRewardVideo(AdsType.shopCard, (adsResult) =>
		{
			MonoBehaviourSingleton<UIManager>.instance.GetPopup.ShowLoadingUI(false);

			if (adsResult == 1)
			{
				MonoBehaviourSingleton<FireBaseHighscore>.instance.LogEvent("Ads_CardShopFinish");
				GetCard();
			}
		});
	}

	public void OnBuyCard()
	{
		// Only gold prices are handled, and too little gold opens the shop instead of buying.
		// Example: a price of 300 with 250 gold opens the shop.
		if (info.PriceType1 == ItemPriceType.gold)
		{
			if (Immortal<UserDataManager>.instance.GetGold() < info.Price1)
			{
				MonoBehaviourSingleton<UIManager>.instance.GetPopup.OpenPopup_Shop();
			}
			else
			{
				Immortal<UserDataManager>.instance.UseGold(info.Price1);
				// The displayed gold is moved by the negative price to match the deduction just
				// made.
				MonoBehaviourSingleton<UIManager>.instance.GetGoldGem.RefreshGold(-info.Price1);
				GetCard();
				MonoBehaviourSingleton<FireBaseHighscore>.instance.LogEvent("BuyCard_" + info.Item.ToString());
			}
		}
	}

	void GetCard()
	{
		if (info.ItemType == GameObjectType.character)
		{
			// The message carries the item, the amount before the addition and the amount added.
			int prevAmount = Immortal<UserDataManager>.instance.GetCharacterInfo(info.Item).amount;
			Immortal<UserDataManager>.instance.AddCharacterCardAmount(info.Item, info.Amount1);

			UIMessage message = new UIMessage();
			message.messageID = UIMessageDefine.AccuieCardCharacter;
			message.param1 = info.Item;
			message.param2 = prevAmount;
			message.param3 = info.Amount1;
			Immortal<UIMessageProcess>.instance.ProcessMessage(message);
		}
		// State 1 marks the product as taken for both ad and gold cards; RefreshItem, run half a
		// second later, then shows the disabled button.
		Immortal<UserDataManager>.instance.SetShopCardState(info.ProductNo, 1);
		StartCoroutine(ShowWait(0.5f, () =>
		{
			RefreshItem();
		}));
	}

	public void UpdateCardAmount(int currentAmount, int addAmount)
	{
		character.GetComponent<UIScrollItem_Character>().AddCharacterAmount(currentAmount, addAmount);
	}

	IEnumerator ShowWait(float time, Action callback)
	{
		yield return new WaitForSeconds(time);
		callback();
	}
}
