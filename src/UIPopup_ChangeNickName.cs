/*
 * Open shows the user's stored nickname in the popup's text field.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPopup_ChangeNickName : UIPopup
{
	[SerializeField] Text nickName = null;

	public void Open()
	{
		nickName.text = Immortal<UserDataManager>.instance.GetNickName();
	}
}
