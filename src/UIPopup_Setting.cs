/*
 * Open writes the game's current language type, as text, into the popup's label.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPopup_Setting : UIPopup
{
	[SerializeField] Text language = null;

	public void Open()
	{
		language.text = MonoBehaviourSingleton<GameManager>.instance.GetLanguageType.ToString();
	}
}
