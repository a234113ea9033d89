/*
 * Owns the UI's popups and keeps the open ones in a stack, with one shared background object
 * placed beneath them. Init hides the listed popups and prebuilds their lists. Each OpenPopup_
 * method pushes its popup through OpenPopup and then hands its arguments to that popup's
 * component. ClosePopup pops the top popup, or, for the back button, leaves certain popups open,
 * and then re-places or hides the background.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPopupManager : MonoBehaviour
{
	[SerializeField]
	private GameObject PopupBG;
	[SerializeField]
	private GameObject Pop_CharacterSelect;
	[SerializeField]
	private GameObject Pop_GameResult;
	[SerializeField]
	private GameObject Pop_Rank;
	[SerializeField]
	private GameObject Pop_Notice;
	[SerializeField]
	private GameObject Pop_LevelUp;
	[SerializeField]
	private GameObject Pop_ChangeNickName;
	[SerializeField]
	private GameObject Popup_Rate;
	[SerializeField]
	private GameObject Popup_ChestOpen;
	[SerializeField]
	private GameObject Popup_ShopCard;
	[SerializeField]
	private GameObject Popup_GetCharacter;
	[SerializeField]
	private GameObject Popup_Setting;
	[SerializeField]
	private GameObject Popup_Shop;
	[SerializeField]
	private GameObject Popup_CharacterLvUpInfo;
	[SerializeField]
	private GameObject Pop_Loading;

	/// <summary>
	/// Open popups in opening order; the last entry is the top one that ClosePopup acts on.
	/// </summary>
	List<GameObject> currentPopup = new List<GameObject>();
	void Start()
	{
	}

	void Update()
	{
	}

	public void FirstInit()
	{
	}

	public void Init()
	{
		// Emptying the stack here discards any record of popups left open before Init.
		currentPopup.Clear();
		this.gameObject.SetActive(true);
		PopupBG.SetActive(false);
		Pop_CharacterSelect.SetActive(false);
		Pop_GameResult.SetActive(false);
		Pop_Rank.SetActive(false);
		Pop_LevelUp.SetActive(false);
		Popup_Rate.SetActive(false);
		Popup_ChestOpen.SetActive(false);
		Popup_ShopCard.SetActive(false);
		Popup_GetCharacter.SetActive(false);
		Popup_Setting.SetActive(false);
		Popup_Shop.SetActive(false);
		Popup_CharacterLvUpInfo.SetActive(false);

		// Lists are built up front so that opening them later does not stall.
		Pop_CharacterSelect.GetComponent<UIPopupCharacterSelect>().InitList();
		Pop_GameResult.GetComponent<UIPopupGameResult>().InitList();
		Popup_Shop.GetComponent<UIPopup_Shop>().InitList();
		Popup_ShopCard.GetComponent<UIPopup_ShopCard>().InitList();
		Pop_Rank.GetComponent<UIPopup_Ranking>().InitList();
	}

	public void OpenPopup_CharacterSelect(int type)
	{
		OpenPopup(Pop_CharacterSelect);
		Pop_CharacterSelect.GetComponent<UIPopupCharacterSelect>().Open(type);
	}

	public void OpenPopup_GameResult(GameResultInfo info)
	{
		OpenPopup(Pop_GameResult);
		Pop_GameResult.GetComponent<UIPopupGameResult>().Open(info);
	}

	public void OpenPopup_Notice(UIPopupOKStype type, int stringCode, Action<int> callback = null)
	{
		OpenPopup(Pop_Notice);
		Pop_Notice.GetComponent<UIPopup_Notice>().Open(type, stringCode, callback);
	}

	public void OpenPopup_Ranking()
	{
		OpenPopup(Pop_Rank);
		Pop_Rank.GetComponent<UIPopup_Ranking>().ShowRankData();
	}

	public void OpenPopup_LevelUp(int grade, bool isReward, Action closePopup)
	{
		OpenPopup(Pop_LevelUp);
		Pop_LevelUp.GetComponent<UIPopup_LevelUp>().SetInfo(grade, isReward, closePopup);
	}

	public void OpenPopup_ChangeNickName()
	{
		OpenPopup(Pop_ChangeNickName);
		Pop_ChangeNickName.GetComponent<UIPopup_ChangeNickName>().Open();
	}

	public void OpenPopup_Rate()
	{
		OpenPopup(Popup_Rate);
	}

	public void OpenPopup_ChestOpen(FindChestList reward)
	{
		OpenPopup(Popup_ChestOpen);
		Popup_ChestOpen.GetComponent<UIPopup_ChestOpen>().Open(reward);
	}

	/// <summary>
	/// The card shop opens only while the main shop popup is not active.
	/// </summary>
	public void OpenPopup_ShopCard()
	{
		if (Popup_Shop.activeSelf == false)
		{
			OpenPopup(Popup_ShopCard);
			Popup_ShopCard.GetComponent<UIPopup_ShopCard>().Open();
		}
	}

	public void OpenPopup_GetCharacter(int characterNo, Action<int> finish)
	{
		OpenPopup(Popup_GetCharacter);
		Popup_GetCharacter.GetComponent<UIPopup_GetCharacter>().Open(characterNo, finish);
	}

	public void OpenPopup_Setting()
	{
		OpenPopup(Popup_Setting);
		Popup_Setting.GetComponent<UIPopup_Setting>().Open();
	}

	public void OpenPopup_Shop()
	{
		OpenPopup(Popup_Shop);
		Popup_Shop.GetComponent<UIPopup_Shop>().Open();
	}

	public void OpenPopup_CharacterLvUpInfo()
	{
		OpenPopup(Popup_CharacterLvUpInfo);
		Popup_CharacterLvUpInfo.GetComponent<UIPopup_LevelUpCharacter>().Open();
	}

	/// <summary>
	/// Moves the background and then the popup to the last sibling slot, so the popup draws above
	/// the background and both draw above earlier popups. Any video banner is hidden when a banner
	/// manager exists.
	/// </summary>
	void OpenPopup(GameObject popup)
	{
		PopupBG.SetActive(true);
		popup.SetActive(true);
		currentPopup.Add(popup);
		PopupBG.transform.SetSiblingIndex(this.gameObject.transform.childCount);
		popup.transform.SetSiblingIndex(this.gameObject.transform.childCount);
		if (MonoBehaviourSingleton<BannerManager>.IsInstance() == true)
		{
			MonoBehaviourSingleton<BannerManager>.instance.ShowVideoBanner(false);
		}
	}

	/// <summary>
	/// Returns true when a popup was closed or the back button was swallowed, and false when no
	/// popup was open.
	/// </summary>
	public bool ClosePopup(bool backButton = false)
	{
		bool closeResult = false;
		if (currentPopup.Count > 0)
		{
			if (backButton)
			{
				// The back button cannot dismiss the game result, new character or chest open
				// popups, nor a character select of type 2; it reports handled without closing
				// anything.
				if (currentPopup[currentPopup.Count - 1] == Pop_GameResult || currentPopup[currentPopup.Count - 1] == Popup_GetCharacter || currentPopup[currentPopup.Count - 1] == Popup_ChestOpen || (currentPopup[currentPopup.Count - 1] == Pop_CharacterSelect && currentPopup[currentPopup.Count - 1].GetComponent<UIPopupCharacterSelect>().GetPopupType == 2))
				{
					return true;
				}
			}
			// The popup's own ClosePopup runs before the popup is deactivated and removed from the
			// stack.
			currentPopup[currentPopup.Count - 1].GetComponent<UIPopup>().ClosePopup();
			currentPopup[currentPopup.Count - 1].SetActive(false);
			currentPopup.RemoveAt(currentPopup.Count - 1);
			closeResult = true;
		}
		else
		{
			closeResult = false;
		}

		// With popups still open, the background is placed one slot below the first popup in the
		// stack; with none left, it is hidden.
		if (currentPopup.Count > 0)
		{
			int siblingIndex = currentPopup[0].transform.GetSiblingIndex();
			PopupBG.transform.SetSiblingIndex(siblingIndex - 1);
		}
		else
		{
			PopupBG.SetActive(false);
		}
		return closeResult;
	}

	public void ShowLoadingUI(bool enable)
	{
		Pop_Loading.SetActive(enable);
	}

	public void UpdateRankMyInfo(string userKey)
	{
		Pop_Rank.GetComponent<UIPopup_Ranking>().UpdateMyInfo(userKey);
	}
}
