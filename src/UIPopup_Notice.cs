using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A notice: the language text of a string code with one button (OK) or two (OK and cancel). The
/// button pressed closes it and is handed to the callback: 1 for OK, 0 for cancel.
/// </summary>
public class UIPopup_Notice : UIPopup
{
	[SerializeField] Text message = null;
	[SerializeField] GameObject buttonOK = null;
	[SerializeField] GameObject buttonCancel = null;
	Action<int> callback = null;

	public void Open(UIPopupOKStype type, int stringCode, Action<int> callback)
	{
		this.callback = callback;
		LanguageInfo t = Singleton<TableManager>.instance.GetLanguageWord(stringCode, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
		if (t != null)
		{
			message.text = t.Text;
			message.fontSize = t.FontSize;
		}
		else
		{
			message.text = "no data";
		}
		buttonOK.SetActive(true);
		buttonCancel.SetActive(type == UIPopupOKStype.OKCancel);
	}

	public void OnOK()
	{
		OnButton(1);
	}

	public void OnCancel()
	{
		OnButton(0);
	}

	void OnButton(int button)
	{
		OnClosePopup();
		if (callback != null)
			callback(button);
	}
}
