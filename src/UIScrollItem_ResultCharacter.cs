using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the result popup's gem ranking.
/// </summary>
public class UIScrollItem_ResultCharacter : MonoBehaviour
{
	[SerializeField] Text rank = null;
	[SerializeField] Text nickName = null;
	[SerializeField] Text gem = null;

	public void SetInfo(int type, CharacterRankInfo info)
	{
		rank.text = info.rank.ToString();
		nickName.text = info.nickName;
		gem.text = info.gem.ToString();
	}
}
