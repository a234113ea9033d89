using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the character just gained. Closing it calls finish with the character's number.
/// </summary>
public class UIPopup_GetCharacter : UIPopup
{
	[SerializeField] Text characterName = null;
	Action<int> finish = null;
	int characterNo = 0;

	public void Open(int characterNo, Action<int> finish)
	{
		this.characterNo = characterNo;
		this.finish = finish;
		characterName.text = Singleton<TableManager>.instance.GetCharacterInfo(characterNo).Name;
	}

	public override void OnClosePopup()
	{
		// The callback runs after this popup has left the stack, since it may open the next one.
		Action<int> callback = finish;
		finish = null;
		base.OnClosePopup();
		if (callback != null)
			callback(characterNo);
	}
}
