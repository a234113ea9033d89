/// <summary>
/// A serializable match result: gains, values from before the match, rank flags and two rankings.
/// Both arrays start empty.
/// </summary>
[System.Serializable]
public class GameResultInfo
{
    public int gold;
    public int addExp;
    public int gem;
    public int prevGem;
    public int prevGrade;
    public int prevExp;
    public int rankScore;
    public bool rankData;
    public bool recording;
    public int myCharacterNo;
    public CharacterRankInfo[] characterRankGem = new CharacterRankInfo[0];
    public CharacterRankInfo[] characterRankKill = new CharacterRankInfo[0];
}
