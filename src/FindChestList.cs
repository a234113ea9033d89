using System.Collections.Generic;

/// <summary>
/// The rewards of one opened chest, as TableManager.OpenChest draws them.
/// </summary>
[System.Serializable]
public class FindChestList
{
    public List<FindChestInfo> list = new List<FindChestInfo>();
}
