/*
 * A scene singleton holding the popup manager, the top bar's counters and level bar, the chest box
 * and the main menu, and showing or hiding each of them. ShowGoldGem passes its one flag for both
 * gem and gold.
 */
using UnityEngine;

public class UIManager : MonoBehaviourSingleton<UIManager>
{
	[SerializeField] UIPopupManager popup = null;
	[SerializeField] UIGoldGem goldGem = null;
	[SerializeField] UILvExp lvExp = null;
	[SerializeField] GameObject chestBox = null;
	[SerializeField] GameObject main = null;

	public UIPopupManager GetPopup
	{
		get { return popup; }
	}

	public UIGoldGem GetGoldGem
	{
		get { return goldGem; }
	}

	public UILvExp GetLvExp
	{
		get { return lvExp; }
	}

	/// <summary>
	/// Shows the main menu, or hides it when a match starts.
	/// </summary>
	public void SetMain(bool show = true)
	{
		main.SetActive(show);
	}

	public void ShowGoldGem(bool show)
	{
		goldGem.Show(show, show);
	}

	public void ShowLvExp(bool show)
	{
		lvExp.gameObject.SetActive(show);
		// The bar is refreshed from the user data only when it is shown.
		if (show)
			lvExp.Show();
	}

	public void ShowChestBox(bool show)
	{
		chestBox.SetActive(show);
	}
}
