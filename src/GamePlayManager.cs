using UnityEngine;

/// <summary>
/// The match: which character the player plays, 0 when no match runs.
/// </summary>
public class GamePlayManager : MonoBehaviourSingleton<GamePlayManager>
{
	int playCharacterNo = 0;

	public int GetPlayCharacterNo
	{
		get { return playCharacterNo; }
	}

	public void SelectCharacter(int characterNo)
	{
		playCharacterNo = characterNo;
	}

	public void ExitPlay()
	{
		playCharacterNo = 0;
		MonoBehaviourSingleton<UIManager>.instance.SetMain();
		MonoBehaviourSingleton<UIManager>.instance.ShowGoldGem(true);
		MonoBehaviourSingleton<UIManager>.instance.ShowLvExp(true);
		MonoBehaviourSingleton<UIManager>.instance.ShowChestBox(true);
	}
}
