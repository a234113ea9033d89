using UnityEngine;

/// <summary>
/// A popup in the popup stack. OnClosePopup is the close button; ClosePopup is the hook the popup
/// manager calls as it closes this popup.
/// </summary>
public class UIPopup : MonoBehaviour
{
	public virtual void OnClosePopup()
	{
		MonoBehaviourSingleton<UIManager>.instance.GetPopup.ClosePopup();
	}

	public virtual void ClosePopup()
	{
	}
}
