using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The new grade, with the reward mark when characters were unlocked. Closing it calls closePopup.
/// </summary>
public class UIPopup_LevelUp : UIPopup
{
	[SerializeField] Text grade = null;
	[SerializeField] GameObject reward = null;
	Action closePopup = null;

	public void SetInfo(int grade, bool isReward, Action closePopup)
	{
		this.grade.text = grade.ToString();
		reward.SetActive(isReward);
		this.closePopup = closePopup;
	}

	public override void OnClosePopup()
	{
		// The callback runs after this popup has left the stack, since it may open the next one.
		Action finish = closePopup;
		closePopup = null;
		base.OnClosePopup();
		if (finish != null)
			finish();
	}
}
