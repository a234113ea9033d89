/*
 * Runs a scrollable character popup in three modes set by Open: the shop, picking a character
 * before a game, and changing character during a game. InitList builds one row per table character
 * once. Open hides every action widget, refreshes and reorders the rows, and auto-selects the
 * first selectable row. Rows report clicks as UIMessageProcess messages, and ProcessMessage routes
 * them to SelectCharacter. SelectCharacter shows the buy, unlock, upgrade or select controls and
 * swaps a pooled preview model. Buying, upgrading and ad rewards change user data, then rebuild
 * the same panels through SetCharacterPriceInfo or SetCharacterUpgradeInfo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIPopupCharacterSelect : UIPopup
{
	[SerializeField] GameObject contentsParent = null;
	[SerializeField] GameObject item = null;
	[SerializeField] Text freeRemainTime = null;
	[SerializeField] GameObject buttonBuy = null;
	[SerializeField] GameObject buttonBuyIcon = null;
	[SerializeField] Text buttonBuyText = null;
	[SerializeField] GameObject buttonBuyDisable = null;
	[SerializeField] GameObject buttonBuyDisableIcon = null;
	[SerializeField] Text buttonBuyDisableText = null;
	[SerializeField] GameObject buttonSelect = null;
	[SerializeField] GameObject buttonClose = null;
	[SerializeField] GameObject characterPos = null;
	[SerializeField] GameObject buttonUpgrade = null;
	[SerializeField] GameObject buttonUpgradeDisable = null;
	[SerializeField] GameObject buttonUpgradeMax = null;
	[SerializeField] GameObject buttonClaim = null;
	[SerializeField] GameObject UpgradeInfo = null;
	[SerializeField] Text upgradePrice = null;
	[SerializeField] Text upgradePriceDisable = null;
	[SerializeField] Text currentLv = null;
	[SerializeField] Text currentDamage = null;
	[SerializeField] Text currentHP = null;
	[SerializeField] Text nextLv = null;
	[SerializeField] Text nextDamage = null;
	[SerializeField] Text nextHP = null;
	[SerializeField] GameObject UnlockInfo = null;
	[SerializeField] Text UnlockLoginDesc = null;
	[SerializeField] GameObject buttonBuyAds = null;
	[SerializeField] Text buyAdsCount = null;
	[SerializeField] GameObject LvUpEffect = null;
	[SerializeField] GameObject PlaySelectCharacter = null;
	[SerializeField] AudioClip clipLvUp = null;
	/// <summary>
	/// Rows in table order. Slot numbers given by InitList match positions here, so SelectCharacter
	/// and UnlockCharacter index this list with the slot carried in messages.
	/// </summary>
	List<UIScrollItem_Character> itemList = new List<UIScrollItem_Character>();
	/// <summary>
	/// The same row components, reordered by Open. This order only sets sibling order in the layout
	/// and which row is auto-selected first.
	/// </summary>
	List<UIScrollItem_Character> itemListSort = new List<UIScrollItem_Character>();
	/// <summary>
	/// The highlighted row. It stays null until the first selection, and while null both getters
	/// below return -1.
	/// </summary>
	GameObject selectItem = null;
	/// <summary>
	/// The pooled preview model under characterPos. It is returned to GameObjectPool before a new
	/// one is fetched and when the popup closes.
	/// </summary>
	GameObject createCharacter = null;
	/// <summary>
	/// Set by Open. OnSelect switches it to 2 just before closing, so ClosePopup then skips
	/// restoring the main-screen widgets.
	/// </summary>
	int popupType = 0;
	/// <summary>
	/// Guards InitList so rows are created only on the first call.
	/// </summary>
	bool init = false;

	public int GetPopupType {
		get { return popupType; }
	}



	// Use this for initialization
	void Awake () {
		// The listener is added in Awake and stays registered while the popup is hidden, which is
		// why ProcessMessage checks activeSelf first.
		Immortal<UIMessageProcess>.instance.AddListener(ProcessMessage);
	}
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void InitList()
	{
		// Later calls do nothing, so Open can be called repeatedly and reuse the existing rows.
		if(init == false)
		{
			init = true;

			itemList.Clear();
			itemListSort.Clear();
			// Slots are numbered from 0 in the enumeration order of CharacterList.
			int i = 0;
			foreach(var one in Singleton<TableManager>.instance.CharacterList)
			{
				GameObject newItem = Instantiate(item);
				newItem.transform.SetParent(contentsParent.transform);
				// Position and scale are reset after parenting so each row sits at unit size
				// inside the layout.
				newItem.transform.localPosition = Vector3.zero;
				newItem.transform.localScale = Vector3.one;
				newItem.GetComponent<UIScrollItem_Character>().InitItem(i++, one.Value);
				newItem.SetActive(true);
				// Both lists receive the same component, so a refresh through either list affects
				// the same row.
				itemList.Add(newItem.GetComponent<UIScrollItem_Character>());
				itemListSort.Add(newItem.GetComponent<UIScrollItem_Character>());
			}
		}
	}

	public void OnEnable()
	{
	}

	public void OnDisable()
	{
	}

	/// <summary>
	/// Returns -1 when nothing is selected, and callers test for values above -1.
	/// </summary>
	public int GetCurrentSelectSlotIndex()
	{
		if(selectItem != null)
		{
			return selectItem.GetComponent<UIScrollItem_Character>().GetSlotIndex();
		}
		return -1;
	}

	public int GetSelectCharacterNo()
	{
		if(selectItem != null)
		{
			return selectItem.GetComponent<UIScrollItem_Character>().GetCharacterNo();
		}
		return -1;
	}

	// popupType: 0 - 캐릭터 상점, 1 - 게임 시작전 캐릭터 선택, 2 - 게임중 캐릭터 변경
	public void Open(int type)
	{
		popupType = type;

		//초기화
		buttonBuy.SetActive(false);
		// Every action button and panel starts hidden. The auto-selection further down turns back
		// on the ones that apply to the chosen row.
		buttonSelect.SetActive(false);
		buttonBuyDisable.SetActive(false);
		buttonUpgrade.SetActive(false);
		buttonUpgradeDisable.SetActive(false);
		buttonUpgradeMax.SetActive(false);
		UpgradeInfo.SetActive(false);
		UnlockInfo.SetActive(false);
		buttonBuyAds.SetActive(false);
		LvUpEffect.SetActive(false);
		PlaySelectCharacter.SetActive(false);

		for(int i=0; i<itemList.Count; ++i)
		{
			itemList[i].RefreshItem(popupType);

			// Free remaining time info is set only in the two character-picking modes.
			if(popupType >= 1)
			{
				itemList[i].SetFreeRaminTimeInfo();
			}
		}

		buttonClose.SetActive(true);

		if(popupType == 0)
		{
			// The shop lists characters by ascending number. The picking modes use SortByEnable so
			// usable characters come first.
			itemListSort.Sort(SortByCharacterNo);
		}
		else//캐릭터 변경 버튼일 때만 사용 가능한 캐릭터가 맨앞에 나오도록
		{
			itemListSort.Sort(SortByEnable);

			PlaySelectCharacter.SetActive(true);

			if(popupType == 2)
			{
				// During an in-game change the close button stays hidden, so the popup can only be
				// left through OnSelect.
				buttonClose.SetActive(false);
			}
		}

		for(int i=0; i<itemListSort.Count; ++i)
		{
			// Applying sibling indices makes the layout display the sorted order.
			itemListSort[i].transform.SetSiblingIndex(i);
		}

		for(int i=0; i<itemListSort.Count; ++i)
		{
			// Picks the first selectable row in display order. If no row is selectable, nothing is
			// selected and the buttons stay hidden.
			if(itemListSort[i].IsSelectable() == true)
			{
				//처음 포지션을 최상위로 변경
				itemListSort[i].GetComponent<UIScrollItem_Character>().OnSelect();
				break;
			}
		}

		// A value of 1 scrolls the ScrollRect to its top, so the auto-selected first row is in
		// view.
		GetComponent<ScrollRect>().verticalNormalizedPosition = 1.0f;

		if(popupType == 0)
		{
			// The shop passes true as the second argument to Show, and the picking modes pass
			// false.
			MonoBehaviourSingleton<UIManager>.instance.GetGoldGem.Show(false, true);
			MonoBehaviourSingleton<UIManager>.instance.ShowLvExp(false);
			MonoBehaviourSingleton<UIManager>.instance.ShowChestBox(false);
		}
		else
		{
			MonoBehaviourSingleton<UIManager>.instance.GetGoldGem.Show(false, false);
			MonoBehaviourSingleton<UIManager>.instance.ShowLvExp(false);
			MonoBehaviourSingleton<UIManager>.instance.ShowChestBox(false);
		}
	}

	public void ProcessMessage(UIMessage message)
	{
		if(gameObject.activeSelf == false)
			return;

		switch(message.messageID)
		{
		case UIMessageDefine.SelectCharacter:
			SelectCharacter(message.param1, message.param2);
			break;
		case UIMessageDefine.PlayCharacterEnable:
			UpdateCharacterSelectable(message.param1);
			break;
		}
	}

	void SelectCharacter(int selectIndex, int state)
	{
		// The old row is cleared only when a different slot is chosen, so clicking the same row
		// keeps its highlight.
		if(selectItem != null && selectItem.GetComponent<UIScrollItem_Character>().GetSlotIndex() != selectIndex)
		{
			selectItem.GetComponent<UIScrollItem_Character>().SetSelect(false);
		}

		// Out-of-range slots, including -1, are ignored, and the preview model is left unchanged.
		if(selectIndex>=0 && selectIndex<itemList.Count)
		{
			selectItem = itemList[selectIndex].gameObject;
			selectItem.GetComponent<UIScrollItem_Character>().SetSelect(true);

			if(popupType == 0)
			{
				buttonBuy.SetActive(false);
				buttonBuyDisable.SetActive(false);
				UnlockInfo.SetActive(false);
				buttonBuyAds.SetActive(false);

				// state comes from the message's second parameter. A value of 1 leads to the price
				// or unlock panel with the upgrade widgets hidden, and any other value leads to
				// the upgrade panel.
				if(state == 1)//미잠금
				{
					SetCharacterPriceInfo(selectItem.GetComponent<UIScrollItem_Character>().GetCharacterNo());

					buttonUpgrade.SetActive(false);
					buttonUpgradeDisable.SetActive(false);
					buttonUpgradeMax.SetActive(false);
					UpgradeInfo.SetActive(false);
				}
				else//잠금
				{
					SetCharacterUpgradeInfo(selectItem.GetComponent<UIScrollItem_Character>().GetCharacterNo());
				}
			}
			else
			{
				// In the picking modes only the select button depends on the row; everything
				// belonging to the shop is hidden.
				if(selectItem.GetComponent<UIScrollItem_Character>().IsSelectable() == false)
				{
					buttonSelect.SetActive(false);
				}
				else
				{
					buttonSelect.SetActive(true);
				}

				buttonUpgrade.SetActive(false);
				buttonUpgradeDisable.SetActive(false);
				buttonUpgradeMax.SetActive(false);
				UpgradeInfo.SetActive(false);
				UnlockInfo.SetActive(false);
				buttonBuyAds.SetActive(false);
			}

			// The previous preview is returned to the pool before SetCharacter fetches the next
			// one.
			if(createCharacter != null)
			{
				MonoBehaviourSingleton<GameObjectPool>.instance.ReturnItem(createCharacter);
				createCharacter = null;
			}

			SetCharacter(selectItem.GetComponent<UIScrollItem_Character>().GetCharacterNo());
		}
	}

	void UnlockCharacter(int selectIndex)
	{
		// Called from the ad reward with the slot captured when the ad button was pressed.
		if(selectIndex>=0 && selectIndex<itemList.Count)
		{
			int characterNo = itemList[selectIndex].GetCharacterNo();

			TableCharacterInfo data = Singleton<TableManager>.instance.GetCharacterInfo(characterNo);

			if(data != null)
			{
				Immortal<UserDataManager>.instance.AddNewCharacter(characterNo);
				// RefreshItem(0) redraws the row in its shop state after the character is added to
				// user data.
				itemList[selectIndex].GetComponent<UIScrollItem_Character>().RefreshItem(0);
				buttonBuy.SetActive(false);
				buttonBuyAds.SetActive(false);

				SetCharacterUpgradeInfo(characterNo);

				MonoBehaviourSingleton<UIManager>.instance.GetPopup.OpenPopup_GetCharacter(characterNo, null);

				MonoBehaviourSingleton<FireBaseHighscore>.instance.LogEvent("GetCharacter_" + characterNo.ToString());
			}
		}
	}

	void UpdateCharacterSelectable(int selectIndex)
	{
		// Turns on the select button only in a picking mode, and only when the message refers to
		// the row currently selected.
		if(popupType >= 1 && selectItem == itemList[selectIndex].gameObject)
		{
			buttonSelect.SetActive(true);
		}
	}

	public void OnSelect()
	{
		MonoBehaviourSingleton<SoundManager>.instance.PlayButtonClick();

		// Before a game, play is started first, and then the shared selection path below runs.
		if(popupType == 1)//게임 시작 전
		{
			MonoBehaviourSingleton<GameManager>.instance.GamePlayStart();
		}

		if(popupType >= 1)
		{
			int characterNo = GetSelectCharacterNo();
			if(characterNo > -1)
			{
				// popupType is set to 2 before closing so that ClosePopup leaves the main-screen
				// widgets hidden.
				popupType = 2;
				OnClosePopup();
				MonoBehaviourSingleton<GamePlayManager>.instance.SelectCharacter(characterNo);

				MonoBehaviourSingleton<FireBaseHighscore>.instance.LogEvent("SelectCharacter_" + characterNo.ToString());
			}
		}
	}

	public void OnBuy()
	{
		MonoBehaviourSingleton<SoundManager>.instance.PlayButtonClick();

		int selectNo = GetSelectCharacterNo();
		if(selectNo > -1)
		{
			TableCharacterInfo data = Singleton<TableManager>.instance.GetCharacterInfo(selectNo);
			if(data != null)
			{
				// Only gold-priced characters are bought here. With too little gold, nothing
				// changes and no message is shown.
				if(data.PriceType == ItemPriceType.gold)
				{
					if(Immortal<UserDataManager>.instance.GetGold() >= data.Price)
					{
						Immortal<UserDataManager>.instance.UseGold(data.Price);
						// RefreshGold takes the change in gold, so the price is passed as a
						// negative amount.
						MonoBehaviourSingleton<UIManager>.instance.GetGoldGem.RefreshGold(-data.Price);
						Immortal<UserDataManager>.instance.AddNewCharacter(selectNo);
						if(selectItem != null)
						{
							selectItem.GetComponent<UIScrollItem_Character>().RefreshItem(0);
							selectItem.GetComponent<UIScrollItem_Character>().SetSelect(true);
						}
						buttonBuy.SetActive(false);

						SetCharacterUpgradeInfo(selectNo);

						// When the get-character popup reports back, the gold and gem display is
						// shown again in its shop form.
						MonoBehaviourSingleton<UIManager>.instance.GetPopup.OpenPopup_GetCharacter(selectNo, (result)=>{
							//update gold and gem;
							MonoBehaviourSingleton<UIManager>.instance.GetGoldGem.Show(false, true);
						});

						MonoBehaviourSingleton<FireBaseHighscore>.instance.LogEvent("GetCharacter_" + selectNo.ToString());
					}
				}
			}
		}
	}

	public void OnUpgrade()
	{
		MonoBehaviourSingleton<SoundManager>.instance.PlayButtonClick();

		// An active LvUpEffect means an earlier upgrade's 0.5 second effect is still running. Taps
		// are ignored until ShowWait hides it.
		if(LvUpEffect.activeSelf == true)
			return;

		int selectNo = GetSelectCharacterNo();
		if(selectNo > -1)
		{
			UserCharacterInfo userCharacterInfo = Immortal<UserDataManager>.instance.GetCharacterInfo(selectNo);
			if(userCharacterInfo != null)
			{
				// Looks up the row for the next level. A null row means there is no next level,
				// and nothing happens.
				TableCharacterAbilityInfo nextTableData = Singleton<TableManager>.instance.GetCharacterAbilityInfo(selectNo, userCharacterInfo.lv + 1);
				
				if(nextTableData != null)
				{
					if(nextTableData.PriceType == ItemPriceType.gold)
					{
						// Both costs must be met. For example, with a price of 500 and 10 cards
						// needed, a player with 600 gold and 8 cards is refused.
						if(Immortal<UserDataManager>.instance.GetGold() >= nextTableData.Price &&
						   userCharacterInfo.amount >= nextTableData.upgradeNeedAmount)
						{
							Immortal<UserDataManager>.instance.UseGold(nextTableData.Price);
							MonoBehaviourSingleton<UIManager>.instance.GetGoldGem.RefreshGold(-nextTableData.Price);
							// Cards are consumed by adding a negative amount.
							Immortal<UserDataManager>.instance.AddCharacterCardAmount(selectNo, -nextTableData.upgradeNeedAmount);
							Immortal<UserDataManager>.instance.SetCharacterLv(selectNo, userCharacterInfo.lv + 1);

							Immortal<UserDataManager>.instance.UpdateEnemyIndex(0);

							if(selectItem != null)
							{
								selectItem.GetComponent<UIScrollItem_Character>().RefreshItem(0);
								selectItem.GetComponent<UIScrollItem_Character>().Upgrade();
							}

							LvUpEffect.SetActive(true);
							// The upgrade button stays hidden during the effect.
							// SetCharacterUpgradeInfo rebuilds all upgrade widgets once the 0.5
							// second wait ends.
							buttonUpgrade.SetActive(false);
							MonoBehaviourSingleton<SoundManager>.instance.PlayEffectSound(clipLvUp);

							StartCoroutine(ShowWait(0.5f, ()=>{
								LvUpEffect.SetActive(false);
								SetCharacterUpgradeInfo(selectNo);
							}));

							// userCharacterInfo is the stored entry, so after SetCharacterLv it holds the
							// new level.
							MonoBehaviourSingleton<FireBaseHighscore>.instance.LogEvent("UpgradeCharacter_" + selectNo.ToString() + "_" + userCharacterInfo.lv.ToString());
						}
					}
				}
			}
		}
	}

	public void OnShowAds()
	{
		MonoBehaviourSingleton<SoundManager>.instance.PlayButtonClick();

		int selectNo = GetSelectCharacterNo();
		// Both values are read before the ad, so the reward applies to the character selected when
		// the button was pressed.
		int selectIndex = GetCurrentSelectSlotIndex();
		if(selectNo > -1)
		{
			MonoBehaviourSingleton<FireBaseHighscore>.instance.LogEvent("Ads_CharacterStart");
			MonoBehaviourSingleton<UIManager>.instance.GetPopup.ShowLoadingUI(true);
			MonoBehaviourSingleton<AdManager>.instance.ShowRewardVideo(AdsType.character01, (adsResult)=>{
				MonoBehaviourSingleton<UIManager>.instance.GetPopup.ShowLoadingUI(false);
				// Only a result of 1 counts as a view. Any other result just closes the loading
				// UI.
				if(adsResult == 1)
				{
					MonoBehaviourSingleton<FireBaseHighscore>.instance.LogEvent("Ads_CharacterFinish");
					TableCharacterInfo data = Singleton<TableManager>.instance.GetCharacterInfo(selectNo);
					if(data != null)
					{
						Immortal<UserDataManager>.instance.AddCharacterShowAdsAmount(selectNo);
						int currentCount = Immortal<UserDataManager>.instance.GetCharacterShowAdsCount(selectNo);
						// For ad-priced characters, Price is the number of views needed. With a
						// price of 3, the third view unlocks the character, and before that the
						// label reads like "2/3".
						if(currentCount >= data.Price)
						{
							UnlockCharacter(selectIndex);
						}
						else
						{
							buyAdsCount.text = currentCount.ToString() + "/" + data.Price;
						}
					}
				}
			});
		}
	}

	void SetCharacter(int characterNo)
	{
		// Character numbers start at 1, and number n uses prefab index n-1; for example, character
		// 1 uses element 0.
		createCharacter = MonoBehaviourSingleton<GameObjectPool>.instance.GetItem(MonoBehaviourSingleton<CharacterList>.instance.GetList[characterNo-1]);
		createCharacter.transform.parent = characterPos.transform;
		createCharacter.transform.localPosition = Vector3.zero;
		createCharacter.transform.localRotation =  Quaternion.Euler(new Vector3(0, -180, 0));
		createCharacter.transform.localScale = new Vector3(150, 150, 1);
		createCharacter.SetActive(true);
		createCharacter.GetComponent<CharacterAnimation>().Play(0, 1f);
		Renderer[] renders = createCharacter.GetComponentsInChildren<Renderer>();

		foreach(Renderer render in renders)
		{
			// Each renderer's sorting order is raised and moved to the UI layer so the model draws
			// over the popup with the UI.
			render.sortingOrder += 10;
			render.gameObject.layer = LayerMask.NameToLayer("UI");
		}
	}

	public override void OnClosePopup()
	{
		MonoBehaviourSingleton<SoundManager>.instance.PlayButtonClick();
		base.OnClosePopup();
	}

	public override void ClosePopup()
	{
		// In the shop and the pre-game pick, closing returns to the main screen and shows its
		// widgets again. After an in-game change they stay hidden.
		if(popupType == 0 || popupType == 1)//캐릭터 상점일 때
		{
			MonoBehaviourSingleton<UIManager>.instance.SetMain();
			MonoBehaviourSingleton<UIManager>.instance.GetGoldGem.Show(true, true);
			MonoBehaviourSingleton<UIManager>.instance.ShowLvExp(true);
			MonoBehaviourSingleton<UIManager>.instance.ShowChestBox(true);
		}

		if(createCharacter != null)
		{
			MonoBehaviourSingleton<GameObjectPool>.instance.ReturnItem(createCharacter);
			createCharacter = null;
		}
	}

	void SetRemainTimeInfo()
	{
		StartCoroutine(StartWait(MonoBehaviourSingleton<TimeManager>.instance.GetNextDayRemainTime()));
	}

	/// <summary>
	/// Counts down waitTime seconds into freeRemainTime as HH:MM:SS. For example, 3725 gives hour
	/// 1, minute 125/60 = 2 and second 5, shown as "01:02:05".
	/// </summary>
	IEnumerator StartWait(int waitTime)
	{
		float waitTimesecond = waitTime;

		int hour = (int)(waitTimesecond / 3600);
		int minute = (int)(waitTimesecond % 3600 / 60);
		int second = (int)(waitTimesecond % 60);
		freeRemainTime.text = string.Format("{0:D2}", hour) + ":" + string.Format("{0:D2}", minute) + ":" + string.Format("{0:D2}", second);
		int currentTime = waitTime;
		float time = MonoBehaviourSingleton<TimeManager>.instance.GetGameTime();
		do 
		{
			// The wait is polled about 60 times per second. Elapsed time is measured by
			// differences in TimeManager game time, not by the requested wait.
			yield return new WaitForSeconds(0.0166666f);

			float deltaTime = MonoBehaviourSingleton<TimeManager>.instance.GetGameTime() - time;
			time = MonoBehaviourSingleton<TimeManager>.instance.GetGameTime();
			waitTimesecond -= deltaTime;

			// The label is rewritten only when the whole-second value changes, not on every poll.
			if((int)waitTimesecond != currentTime)
			{
				hour = (int)(waitTimesecond / 3600);
				minute = (int)(waitTimesecond % 3600 / 60);
				second = (int)(waitTimesecond % 60);
				freeRemainTime.text = string.Format("{0:D2}", hour) + ":" + string.Format("{0:D2}", minute) + ":" + string.Format("{0:D2}", second);
			}

			currentTime = (int)waitTimesecond;
		}
		while(currentTime>0);

		// When the countdown ends in shop mode, every row is refreshed and the list scrolls back
		// to the top.
		if(popupType == 0)
		{
			for(int i=0; i<itemList.Count; ++i)
			{
				itemList[i].RefreshItem(0);
			}

			GetComponent<ScrollRect>().verticalNormalizedPosition = 1.0f;
		}
	}

	void SetCharacterPriceInfo(int characterNo)//구매 전
	{
		TableCharacterInfo data = Singleton<TableManager>.instance.GetCharacterInfo(characterNo);

		if(data != null)
		{
			// Default characters show only the unlock text, with UnlockLv appended, and no buy
			// buttons.
			if(data.isDefault == 1)//기본 캐릭터이면 버튼 숨김
			{
				UnlockInfo.SetActive(true);
				buttonBuyAds.SetActive(false);
				buttonBuy.SetActive(false);
				buttonBuyDisable.SetActive(false);
				LanguageInfo t = Singleton<TableManager>.instance.GetLanguageWord(data.PriceDesc, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
				if(t != null)
				{
					UnlockLoginDesc.text = t.Text;
					UnlockLoginDesc.fontSize = t.FontSize;
				}
				else
				{
					UnlockLoginDesc.text = "no data";
				}
				// The number is appended straight after the localized text, or after "no data"
				// when no translation is found.
				UnlockLoginDesc.text += data.UnlockLv;
			}
			else if(data.PriceType == ItemPriceType.gold)
			{
				// Both buy buttons carry the price. Current gold decides which one is visible, so
				// equal gold counts as affordable.
				buttonBuyText.text = data.Price.ToString();
				buttonBuyDisableText.text = data.Price.ToString();
				if(Immortal<UserDataManager>.instance.GetGold() < data.Price)
				{
					buttonBuy.SetActive(false);
					buttonBuyDisable.SetActive(true);
				}
				else
				{
					buttonBuy.SetActive(true);
					buttonBuyDisable.SetActive(false);
				}

				UnlockInfo.SetActive(false);
				buttonBuyAds.SetActive(false);
			}
			else if(data.PriceType == ItemPriceType.showAds)
			{
				UnlockInfo.SetActive(true);
				buttonBuyAds.SetActive(true);
				buttonBuy.SetActive(false);
				buttonBuyDisable.SetActive(false);
				LanguageInfo t = Singleton<TableManager>.instance.GetLanguageWord(data.PriceDesc, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
				if(t != null)
				{
					UnlockLoginDesc.text = t.Text;
					UnlockLoginDesc.fontSize = t.FontSize;
				}
				else
				{
					UnlockLoginDesc.text = "no data";
				}

				// With no ad record the count is 0, so a character needing 5 views shows "0/5".
				int showAdsAmount = 0;
				UserCharacterShowAdsInfo showAdsData = Immortal<UserDataManager>.instance.GetCharacterShowAdsInfo(characterNo);
				if(showAdsData != null)
				{
					showAdsAmount = showAdsData.count;
				}

				buyAdsCount.text = showAdsAmount.ToString() + "/" + data.Price;
			}
			else if(data.PriceType == ItemPriceType.dayLogin)
			{
				UnlockInfo.SetActive(true);
				buttonBuyAds.SetActive(false);
				buttonBuy.SetActive(false);
				buttonBuyDisable.SetActive(false);
				LanguageInfo t = Singleton<TableManager>.instance.GetLanguageWord(data.PriceDesc, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
				if(t != null)
				{
					UnlockLoginDesc.text = t.Text;
					UnlockLoginDesc.fontSize = t.FontSize;
				}
				else
				{
					UnlockLoginDesc.text = "no data";
				}
				// Appends the remaining days as Price minus login days; for example, a price of 7
				// after 3 login days appends 4.
				UnlockLoginDesc.text += data.Price - Immortal<UserDataManager>.instance.GetLoginDay();
			}
		}
	}

	void SetCharacterUpgradeInfo(int characterNo)//구매 후
	{
		UserCharacterInfo userCharacterInfo = Immortal<UserDataManager>.instance.GetCharacterInfo(characterNo);

		if(userCharacterInfo != null)
		{
			// Loads current and next level rows. A missing next row is treated as maximum level
			// below.
			TableCharacterAbilityInfo characterAbilityLvData = Singleton<TableManager>.instance.GetCharacterAbilityInfo(characterNo, userCharacterInfo.lv);
			TableCharacterAbilityInfo nextTableData = Singleton<TableManager>.instance.GetCharacterAbilityInfo(characterNo, userCharacterInfo.lv + 1);

			if(nextTableData != null)
			{
				currentLv.text = userCharacterInfo.lv.ToString();
				currentHP.text = characterAbilityLvData.hp.ToString();
				currentDamage.text = characterAbilityLvData.damage.ToString();

				nextLv.text = (userCharacterInfo.lv + 1).ToString();
				nextHP.text = nextTableData.hp.ToString();
				nextDamage.text = nextTableData.damage.ToString();

				upgradePrice.text = nextTableData.Price.ToString();
				upgradePriceDisable.text = nextTableData.Price.ToString();

				UpgradeInfo.SetActive(true);
				// The disabled upgrade button is shown when either gold or cards fall short, and
				// the enabled one only when both suffice.
				if(Immortal<UserDataManager>.instance.GetGold() < nextTableData.Price ||
				   userCharacterInfo.amount < nextTableData.upgradeNeedAmount)
				{
					buttonUpgrade.SetActive(false);
					buttonUpgradeDisable.SetActive(true);
					buttonUpgradeMax.SetActive(false);
				}
				else
				{
					buttonUpgrade.SetActive(true);
					buttonUpgradeDisable.SetActive(false);
					buttonUpgradeMax.SetActive(false);
				}
			}
			else
			{
				// At maximum level only the max button stays visible, and every other upgrade,
				// unlock and ad widget is hidden.
				buttonUpgrade.SetActive(false);
				buttonUpgradeDisable.SetActive(false);
				buttonUpgradeMax.SetActive(true);
				UpgradeInfo.SetActive(false);
				UnlockInfo.SetActive(false);
				buttonBuyAds.SetActive(false);
			}
		}
	}

	int SortByCharacterNo(UIScrollItem_Character a, UIScrollItem_Character b)
	{
		// Orders rows by ascending character number.
		if (a.GetCharacterNo() < b.GetCharacterNo())
			return -1;
		return 1;
	}

	/// <summary>
	/// Puts selectable characters first. List.Sort is not stable, so the order among equal items is
	/// not guaranteed.
	/// </summary>
	int SortByEnable(UIScrollItem_Character a, UIScrollItem_Character b)
	{
		if(a.IsSelectable() == true && b.IsSelectable() == false)
			return -1;
		if(a.IsSelectable() == false && b.IsSelectable() == true)
			return 1;
		return 0;
	}

	/// <summary>
	/// Runs callback after time seconds as a coroutine on this popup.
	/// </summary>
	IEnumerator ShowWait(float time, System.Action callback)
	{
		yield return new WaitForSeconds(time);
		callback();
	}
}
