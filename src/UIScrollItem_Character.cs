using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One character in the character popup's list (also the card shop's character card). Lock state
/// 1 is not owned, 2 is owned.
/// </summary>
public class UIScrollItem_Character : MonoBehaviour
{
	[SerializeField] Text characterName = null;
	[SerializeField] Text lv = null;
	[SerializeField] Text amount = null;
	[SerializeField] Slider amountFill = null;
	[SerializeField] GameObject lockIcon = null;
	[SerializeField] GameObject select = null;
	[SerializeField] GameObject upgradeMark = null;
	[SerializeField] GameObject wait = null;
	[SerializeField] Text waitTime = null;
	int slotIndex = 0;
	int characterNo = 0;
	int state = 1;
	bool waiting = false;

	public int GetSlotIndex()
	{
		return slotIndex;
	}

	public int GetCharacterNo()
	{
		return characterNo;
	}

	public void InitItem(int slot, TableCharacterInfo info)
	{
		slotIndex = slot;
		characterNo = info.No;
		characterName.text = info.Name;
		SetSelect(false);
	}

	public void RefreshItem(int popupType)
	{
		upgradeMark.SetActive(false);
		wait.SetActive(false);
		waiting = false;

		UserCharacterInfo userInfo = Immortal<UserDataManager>.instance.GetCharacterInfo(characterNo);
		if (userInfo == null)
		{
			state = 1;
			lockIcon.SetActive(true);
			lv.text = "";
			ShowAmount(0);
			return;
		}

		state = 2;
		lockIcon.SetActive(false);
		lv.text = "Lv." + userInfo.lv;
		ShowAmount(userInfo.amount);
	}

	/// <summary>
	/// Shows the cards against what the next level needs, or the cards alone at the top level.
	/// </summary>
	void ShowAmount(int cardAmount)
	{
		UserCharacterInfo userInfo = Immortal<UserDataManager>.instance.GetCharacterInfo(characterNo);
		TableCharacterAbilityInfo next = userInfo == null ? null : Singleton<TableManager>.instance.GetCharacterAbilityInfo(characterNo, userInfo.lv + 1);
		if (next != null)
		{
			amount.text = cardAmount + "/" + next.upgradeNeedAmount;
			amountFill.value = next.upgradeNeedAmount > 0 ? (float)cardAmount / next.upgradeNeedAmount : 1.0f;
		}
		else
		{
			amount.text = cardAmount.ToString();
			amountFill.value = 1.0f;
		}
	}

	public bool IsSelectable()
	{
		return state == 2 && waiting == false;
	}

	public void OnSelect()
	{
		UIMessage message = new UIMessage();
		message.messageID = UIMessageDefine.SelectCharacter;
		message.param1 = slotIndex;
		message.param2 = state;
		Immortal<UIMessageProcess>.instance.ProcessMessage(message);
	}

	public void SetSelect(bool enable)
	{
		select.SetActive(enable);
	}

	public void Upgrade()
	{
		upgradeMark.SetActive(true);
	}

	/// <summary>
	/// Counts the shown cards up from currentAmount to currentAmount + addAmount.
	/// </summary>
	public void AddCharacterAmount(int currentAmount, int addAmount)
	{
		StartCoroutine(CountAmount(currentAmount, addAmount));
	}

	IEnumerator CountAmount(int currentAmount, int addAmount)
	{
		for (int i = 1; i <= addAmount; i++)
		{
			yield return new WaitForSeconds(0.05f);
			ShowAmount(currentAmount + i);
		}
	}

	/// <summary>
	/// In the play modes, the character that was in the match waits its PlayRespawnTime before it
	/// can be picked again, showing the seconds left; then it tells the popup it is selectable.
	/// </summary>
	public void SetFreeRaminTimeInfo()
	{
		UserCharacterInfo userInfo = Immortal<UserDataManager>.instance.GetCharacterInfo(characterNo);
		if (userInfo == null || MonoBehaviourSingleton<GamePlayManager>.instance.GetPlayCharacterNo != characterNo)
			return;

		TableCharacterAbilityInfo ability = Singleton<TableManager>.instance.GetCharacterAbilityInfo(characterNo, userInfo.lv);
		waiting = true;
		wait.SetActive(true);
		StartCoroutine(RespawnWait(ability.PlayRespawnTime));
	}

	IEnumerator RespawnWait(float remainTime)
	{
		while (remainTime > 0)
		{
			waitTime.text = ((int)System.Math.Ceiling(remainTime)).ToString();
			yield return null;
			remainTime -= Time.deltaTime;
		}

		waiting = false;
		wait.SetActive(false);
		UIMessage message = new UIMessage();
		message.messageID = UIMessageDefine.PlayCharacterEnable;
		message.param1 = slotIndex;
		Immortal<UIMessageProcess>.instance.ProcessMessage(message);
	}
}
