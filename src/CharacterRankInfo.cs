/// <summary>
/// A serializable ranking row; isMe marks the player's own row.
/// </summary>
[System.Serializable]
public class CharacterRankInfo
{
    public int rank;
    public string nickName;
    public int gem;
    public int killCount;
    public int rankPoint;
    public int gold;
    public bool isMe;
}
