using UnityEngine;

public class GameManager : MonoBehaviourSingleton<GameManager>
{
	[SerializeField] LanguageType languageType = LanguageType.eng;

	public LanguageType GetLanguageType
	{
		get { return languageType; }
	}

	/// <summary>
	/// The program's start: the tables, then the user data, then the popups and the main menu
	/// with its bars.
	/// </summary>
	void Start()
	{
		Singleton<TableManager>.instance.LoadGameTable(() =>
		{
			Immortal<UserDataManager>.instance.Load();
			MonoBehaviourSingleton<UIManager>.instance.GetPopup.Init();
			MonoBehaviourSingleton<UIManager>.instance.SetMain();
			MonoBehaviourSingleton<UIManager>.instance.ShowGoldGem(true);
			MonoBehaviourSingleton<UIManager>.instance.ShowLvExp(true);
			MonoBehaviourSingleton<UIManager>.instance.ShowChestBox(true);
		});
	}

	/// <summary>
	/// Leaves the main menu for a match.
	/// </summary>
	public void GamePlayStart()
	{
		MonoBehaviourSingleton<UIManager>.instance.SetMain(false);
	}
}
