/// <summary>
/// A serializable chest reward: type, item, amount, probability fields, goods.
/// </summary>
[System.Serializable]
public class FindChestInfo
{
    public GameObjectType ItemType;
    public int Item;
    public int Amount;
    public int prob;
    public int probSum;
    public string goods;
}
