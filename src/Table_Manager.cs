/*
 * Loads the game's CSV tables into keyed collections on the TableManager singleton and answers
 * lookups on them. LoadGameTable starts ten loaders. Each one hands CSVReader.ReadNew a callback
 * that parses the rows into one of the row classes here, stores them, then decrements a shared
 * counter. The finish action given to LoadGameTable runs when that counter reaches zero, so the
 * getters are meaningful only after it. OpenChest draws weighted rewards from the chest reward
 * table and spreads character rewards over the characters the user owns, as listed by
 * UserDataManager.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Linq;

/// <summary>
/// One row of Table_CharacterList, keyed by No in TableManager.CharacterList. isDefault is read
/// from the IsDefault column. A value of exactly 1 marks a character that UserDataManager grants
/// once the user's grade reaches UnlockLv.
/// </summary>
[System.Serializable]
public class TableCharacterInfo
{
    public int No;                          // 고유번호
    public string Name;                     // 이름
    public int WeaponNo;                    // 무기번호
    public int UnlockLv;                    // 등급
    public string UI;                       // UI
    public string Sound;                    // 사운드
    public string Desc;                     // 설명
    public ItemPriceType PriceType;         // 재화타입
    public int Price;                       // 가격
    public int PriceDesc;                   // 가격 설명
    public string AimUI;                    // 조준경 UI
    public float AimUIScale;                // 조준경 Scale 크기
    public int isDefault;                   // 최초 보유 캐릭터 여부
}

/// <summary>
/// One level row of Table_CharacterAbility. Rows sharing No are grouped into one list per
/// character, and GetCharacterAbilityInfo uses the position in that list as the level, not the Lv
/// field.
/// </summary>
[System.Serializable]
public class TableCharacterAbilityInfo
{
    public int No;
    public int Lv;
    public ItemPriceType PriceType;
    public int Price;
    public int upgradeNeedAmount;
    public int PlayRespawnTime;
    // OX 요소
    public float hp;
    public float damage;
    public float moveSpeed;
    // Die 요소
    public float dieHPBonus;
    public float dieDamageBonus;
}

/// <summary>
/// One row of Table_EnemyLv: the Index cell plus seven values read from columns Character01 to
/// Character07.
/// </summary>
[System.Serializable]
public class TableCharacterEnemyInfo
{
    public int Index;
    public int[] CharacterLv;
}

/// <summary>
/// One row of Table_ChestList. TableManager.ChestList keys it by chestStep rather than by chestNo.
/// </summary>
[System.Serializable]
public class TableChestInfo
{
    public int chestStep;
    public int chestNo;
    public int needGem;
    public int waitTime;            // time(분)
    public int selectCount;
    public int pickCount;
    public int adsPickCount;
    public string goods;
}

/// <summary>
/// One row of Table_ChestRewardList, grouped by chestNo. prob is an integer weight, and OpenChest
/// turns these weights into running sums on its own FindChestInfo objects.
/// </summary>
[System.Serializable]
public class TableChestRewardInfo
{
    // csv
    public int chestNo;             // csv
    public GameObjectType itemType;   // csv
    public int item;                // csv
    public int amount;              // csv
    public int prob;                // csv
    public string goods;

    // util
    public int probSum;
}

/// <summary>
/// One row of Table_ShopProductList, keyed by ProductNo. It has separate product codes for the
/// Google and Apple stores. Price is parsed as a float, and Name and Desc are parsed as ints.
/// </summary>
[System.Serializable]
public class TableShopInfo
{
    public int ProductNo;
    public int ProductCategory;
    public string ProductCodeGoogle;
    public string ProductCodeApple;
    public float Price;
    public int ItemType;
    public int Amount;
    public int BonusAmount;
    public string Goods;
    public int Name;
    public int Desc;
}

/// <summary>
/// One row of Table_CardShopProductList, keyed by ProductNo in ChestShopProductList, with two sets
/// of currency type, price and amount.
/// </summary>
[System.Serializable]
public class TableChestShopInfo
{
    public int ProductNo;
    public int Category;
    public GameObjectType ItemType;
    public int Item;
    public ItemPriceType PriceType1;
    public int Price1;
    public int Amount1;
    public ItemPriceType PriceType2;
    public int Price2;
    public int Amount2;
    public string Goods;
    public int Name;
    public int Desc;
}


/// <summary>
/// One row of Table_Language. Data holds one entry per LanguageType value and is indexed by casting
/// the enum to int.
/// </summary>
[System.Serializable]
public class LanguageData
{
    public int ID;              // 워드 아이디
    public LanguageInfo[] Data; // 언어별 텍스트
}

[System.Serializable]
public class LanguageInfo
{
    public string Text;         // 워드 문자열
    public int FontSize;        // 폰트 사이즈
}

public class TableManager : Singleton<TableManager>
{
    public Dictionary<int, TableCharacterInfo> CharacterList = new Dictionary<int, TableCharacterInfo>();
    /// <summary>
    /// For each character No, its ability rows in file order; element lv - 1 is level lv.
    /// </summary>
    public Dictionary<int, List<TableCharacterAbilityInfo>> CharacterAbilityList = new Dictionary<int, List<TableCharacterAbilityInfo>>();
    /// <summary>
    /// Enemy rows in file order. Unlike the dictionaries, this list keeps every row, even when
    /// Index values repeat.
    /// </summary>
    public List<TableCharacterEnemyInfo> EnemyAllocList = new List<TableCharacterEnemyInfo>();
    /// <summary>
    /// Keyed by chestStep; when a step repeats, its first row is kept.
    /// </summary>
    public Dictionary<int, TableChestInfo> ChestList = new Dictionary<int, TableChestInfo>();
    public Dictionary<int, List<TableChestRewardInfo>> ChestRewardList = new Dictionary<int, List<TableChestRewardInfo>>();
    public Dictionary<int, TableShopInfo> ShopProductList = new Dictionary<int, TableShopInfo>();
    public Dictionary<int, TableChestShopInfo> ChestShopProductList = new Dictionary<int, TableChestShopInfo>();
    /// <summary>
    /// Maps a level to the Exp value of its row.
    /// </summary>
    public Dictionary<int, int> LvExpList = new Dictionary<int, int>();
    public List<string> UserNickNameList = new List<string>();
    public Dictionary<int, LanguageData> LanguageList = new Dictionary<int, LanguageData>();

    /// <summary>
    /// The ten loaders queued by LoadGameTable. loadCount counts the callbacks still outstanding,
    /// and whichever callback brings it to zero calls LoadFinish.
    /// </summary>
    List<System.Action> loadList = new List<System.Action>();
    int loadCount = 0;
    System.Action LoadFinish;
    
    /// <summary>
    /// Every loader's callback does the same decrement-and-check, so finish runs once, after all
    /// ten tables are in, whatever order the callbacks arrive in.
    /// </summary>
    public void LoadGameTable(System.Action finish)
    {
        LoadFinish = finish;
        loadList.Add(LoadCharacterListTable);
        loadList.Add(LoadCharacterAbilityListTable);
        loadList.Add(LoadLvExpTable);
        loadList.Add(LoadUserNickNameTable);
        loadList.Add(LoadEnemyLvListTable);
        loadList.Add(LoadChestTable);
        loadList.Add(LoadChestRewardTable);
        loadList.Add(LoadShopProductList);
        loadList.Add(LoadChestShopProductList);
        loadList.Add(LoadLanguageTable);

        // The counter is set to the full count before any loader runs. A callback made before
        // ReadNew returns therefore cannot bring it to zero while later loaders have not started
        // yet.
        loadCount = loadList.Count;
        for (int i = 0; i < loadList.Count; i++)
        {
            loadList[i]();
        }
    }

    void LoadCharacterListTable()
    {
        // A null data skips parsing but still counts the table as done, so LoadFinish is not held
        // up by it.
        Immortal<CSVReader>.instance.ReadNew("Table/Table_CharacterList", (data) =>
        {
            if (data != null)
            {
                for (int dataIndex = 0; dataIndex < data.Count; dataIndex++)
                {
                    // Cells are read by column name and converted through ToString and Parse. A
                    // non-numeric cell makes Parse throw before loadCount is decremented, so
                    // LoadFinish would not run.
                    TableCharacterInfo info = new TableCharacterInfo();
                    info.No = int.Parse(data[dataIndex]["No"].ToString());
                    info.Name = data[dataIndex]["Name"].ToString();
                    info.WeaponNo = int.Parse(data[dataIndex]["WeaponNo"].ToString());
                    info.UnlockLv = int.Parse(data[dataIndex]["UnlockLv"].ToString());
                    info.UI = data[dataIndex]["UI"].ToString();
                    info.Sound = data[dataIndex]["Sound"].ToString();
                    info.Desc = data[dataIndex]["Desc"].ToString();
                    info.PriceType = (ItemPriceType)int.Parse(data[dataIndex]["PriceType"].ToString());
                    info.Price = int.Parse(data[dataIndex]["Price"].ToString());
                    info.PriceDesc = int.Parse(data[dataIndex]["PriceDesc"].ToString());
                    info.AimUI = data[dataIndex]["AimUI"].ToString();
                    info.AimUIScale = float.Parse(data[dataIndex]["AimUIScale"].ToString());
                    info.isDefault = int.Parse(data[dataIndex]["IsDefault"].ToString());
                    // A row whose No is already stored is skipped, so the first row for a number
                    // wins.
                    if (!CharacterList.ContainsKey(info.No))
                        CharacterList.Add(info.No, info);
                }
            }

            // Each loader ends with this same step; the callback that takes loadCount to zero
            // calls LoadFinish.
            loadCount--;
            if (loadCount == 0)
                LoadFinish();
        });
    }

    /// <summary>
    /// Returns null for a number with no row.
    /// </summary>
    public TableCharacterInfo GetCharacterInfo(int characterNo)
    {
        if (CharacterList.ContainsKey(characterNo))
            return CharacterList[characterNo];
        return null;
    }

    void LoadCharacterAbilityListTable()
    {
        Immortal<CSVReader>.instance.ReadNew("Table/Table_CharacterAbility", (data) =>
        {
            if (data != null)
            {
                for (int dataIndex = 0; dataIndex < data.Count; dataIndex++)
                {
                    TableCharacterAbilityInfo info = new TableCharacterAbilityInfo();
                    info.No = int.Parse(data[dataIndex]["No"].ToString());
                    info.Lv = int.Parse(data[dataIndex]["Lv"].ToString());
                    info.PriceType = (ItemPriceType)int.Parse(data[dataIndex]["PriceType"].ToString());
                    info.Price = int.Parse(data[dataIndex]["Price"].ToString());
                    info.upgradeNeedAmount = int.Parse(data[dataIndex]["UpgradeNeedAmount"].ToString());
                    info.PlayRespawnTime = int.Parse(data[dataIndex]["PlayRespawnTime"].ToString());
                    info.hp = float.Parse(data[dataIndex]["HP"].ToString());
                    info.damage = float.Parse(data[dataIndex]["Damage"].ToString());
                    info.moveSpeed = float.Parse(data[dataIndex]["MoveSpeed"].ToString());
                    info.dieHPBonus = float.Parse(data[dataIndex]["DieHPBonus"].ToString());
                    info.dieDamageBonus = float.Parse(data[dataIndex]["DieDamageBonus"].ToString());

                    // Rows are appended to their character's list in file order, and that order is
                    // what GetCharacterAbilityInfo indexes by.
                    if (!CharacterAbilityList.ContainsKey(info.No))
                    {
                        List<TableCharacterAbilityInfo> tempList = new List<TableCharacterAbilityInfo>();
                        tempList.Add(info);
                        CharacterAbilityList.Add(info.No, tempList);
                    }
                    else
                    {
                        CharacterAbilityList[info.No].Add(info);
                    }
                }
            }

            loadCount--;
            if (loadCount == 0)
                LoadFinish();
        });
    }

    /// <summary>
    /// The level is 1-based: lv 1 returns element 0 and lv 3 returns element 2, while lv 0, a
    /// negative lv or one above the row count gives null. The Lv column is not consulted, so the
    /// table must list each character's levels in ascending order from 1.
    /// </summary>
    public TableCharacterAbilityInfo GetCharacterAbilityInfo(int characterNo, int lv)
    {
        if (CharacterList.ContainsKey(characterNo) && lv > 0 && lv <= CharacterAbilityList[characterNo].Count)
            return CharacterAbilityList[characterNo][lv - 1];
        return null;
    }

    void LoadEnemyLvListTable()
    {
        Immortal<CSVReader>.instance.ReadNew("Table/Table_EnemyLv", (data) =>
        {
            if (data != null)
            {
                for (int dataIndex = 0; dataIndex < data.Count; dataIndex++)
                {
                    TableCharacterEnemyInfo info = new TableCharacterEnemyInfo();
                    info.Index = int.Parse(data[dataIndex]["Index"].ToString());
                    // Seven columns per row: lvIndex 0 reads "Character01" and lvIndex 6 reads
                    // "Character07".
                    info.CharacterLv = new int[7];
                    for (int lvIndex = 0; lvIndex < info.CharacterLv.Length; lvIndex++)
                        info.CharacterLv[lvIndex] = int.Parse(data[dataIndex]["Character0" + (lvIndex + 1).ToString()].ToString());

                    EnemyAllocList.Add(info);
                }
            }

            loadCount--;
            if (loadCount == 0)
                LoadFinish();
        });
    }

    public int GetEnemyAllocInfoCount()
    {
        return EnemyAllocList.Count;
    }

    /// <summary>
    /// index is the position in file order, not the Index column; out of range gives null.
    /// </summary>
    public TableCharacterEnemyInfo GetEnemyAllocInfo(int index)
    {
        if (index >= 0 && index < EnemyAllocList.Count)
            return EnemyAllocList[index];
        return null;
    }

    void LoadLvExpTable()
    {
        Immortal<CSVReader>.instance.ReadNew("Table/Table_LvExp", (data) =>
        {
            for (int dataIndex = 0; dataIndex < data.Count; dataIndex++)
            {
                int lv = int.Parse(data[dataIndex]["Lv"].ToString());
                int exp = int.Parse(data[dataIndex]["Exp"].ToString());
                // Dictionary.Add requires each Lv to appear once in the table; a repeated Lv
                // throws.
                LvExpList.Add(lv, exp);
            }

            loadCount--;
            if (loadCount == 0)
                LoadFinish();
        });
    }

    /// <summary>
    /// Returns -1 for a grade with no row.
    /// </summary>
    public int GetGradeExp(int grade)
    {
        if (LvExpList.ContainsKey(grade))
            return LvExpList[grade];
        else
            return -1;
    }

    void LoadUserNickNameTable()
    {
        Immortal<CSVReader>.instance.ReadNew("Table/Table_UserName", (data) =>
        {
            for (int dataIndex = 0; dataIndex < data.Count; dataIndex++)
            {
                // Names are kept in file order, duplicates included, for GetNickName to pick from.
                string name = data[dataIndex]["NickName"].ToString();
                UserNickNameList.Add(name);
            }

            loadCount--;
            if (loadCount == 0)
                LoadFinish();
        });
    }

    /// <summary>
    /// Range(0, 10) yields 0 to 9, so on average 3 calls in 10 make a generated name. Range(100,
    /// 5000) gives 100 to 4999, which D7 pads with zeros to seven digits: 123 becomes
    /// "Player0000123".
    /// </summary>
    public string GetNickName()
    {
        if (UnityEngine.Random.Range(0, 10) < 3)
            return "Player" + string.Format("{0:D7}", UnityEngine.Random.Range(100, 5000));
        else
        {
            // Otherwise a random table name is used, and in 7 of 10 of those cases it is
            // lower-cased.
            string nickName = UserNickNameList[UnityEngine.Random.Range(0, UserNickNameList.Count)];
            if(UnityEngine.Random.Range(0, 10) < 7)
            {
                nickName = nickName.ToLower();
            }
            return nickName;
        }
    }

    void LoadChestTable()
    {
        Immortal<CSVReader>.instance.ReadNew("Table/Table_ChestList", (data) =>
        {
            for (int dataIndex = 0; dataIndex < data.Count; dataIndex++)
            {
                TableChestInfo info = new TableChestInfo();
                info.chestStep = int.Parse(data[dataIndex]["ChestStep"].ToString());
                info.chestNo = int.Parse(data[dataIndex]["ChestNo"].ToString());
                info.needGem = int.Parse(data[dataIndex]["NeedGem"].ToString());
                info.waitTime = int.Parse(data[dataIndex]["WaitTime"].ToString());
                info.selectCount = int.Parse(data[dataIndex]["SelectCount"].ToString());
                info.pickCount = int.Parse(data[dataIndex]["PickCount"].ToString());
                info.adsPickCount = int.Parse(data[dataIndex]["AdsPickCount"].ToString());
                info.goods = data[dataIndex]["Goods"].ToString();
                
                // Keyed by chestStep, so GetChestInfo's argument is a step; a repeated step keeps
                // its first row.
                if(!ChestList.ContainsKey(info.chestStep))
                    ChestList.Add(info.chestStep, info);
            }

            loadCount--;
            if (loadCount == 0)
                LoadFinish();
        });
    }

    

    public TableChestInfo GetChestInfo(int no)
    {
        if (ChestList.ContainsKey(no))
            return ChestList[no];
        else
            return null;
    }

    void LoadChestRewardTable()
    {
        Immortal<CSVReader>.instance.ReadNew("Table/Table_ChestRewardList", (data) =>
        {
            for (int dataIndex = 0; dataIndex < data.Count; dataIndex++)
            {
                TableChestRewardInfo info = new TableChestRewardInfo();
                info.chestNo = int.Parse(data[dataIndex]["ChestNo"].ToString());
                info.itemType = (GameObjectType)int.Parse(data[dataIndex]["ItemType"].ToString());
                info.item = int.Parse(data[dataIndex]["Item"].ToString());
                info.amount = int.Parse(data[dataIndex]["Amount"].ToString());
                info.prob = int.Parse(data[dataIndex]["Prob"].ToString());
                info.goods = data[dataIndex]["Goods"].ToString();

                // Rows are grouped per chestNo in file order, and OpenChest builds its running
                // sums in that order.
                if (ChestRewardList.ContainsKey(info.chestNo))
                    ChestRewardList[info.chestNo].Add(info);
                else
                {
                    List<TableChestRewardInfo> tempList = new List<TableChestRewardInfo>();
                    tempList.Add(info);
                    ChestRewardList.Add(info.chestNo, tempList);
                }
            }
            
            loadCount--;
            if (loadCount == 0)
                LoadFinish();
        });
    }

    /// <summary>
    /// Draws up to selectCount different rewards from chest chestNo by weight, without putting any
    /// back, and returns them in random order. ChestRewardList must hold chestNo, because the
    /// indexer throws otherwise. Only character and gold rows take part; rows of any other item
    /// type are dropped.
    /// </summary>
    public List<FindChestInfo> OpenChest(int chestNo, int selectCount)
    {
        List<FindChestInfo> successList = new List<FindChestInfo>();
        List<FindChestInfo> resultList = new List<FindChestInfo>();
        List<TableChestRewardInfo> targetList = new List<TableChestRewardInfo>();
        // A copy of the row list. The draws below work on new FindChestInfo objects, so the table
        // rows themselves are not changed.
        targetList.AddRange(ChestRewardList[chestNo]);
        
        List<FindChestInfo> successRewardList = new List<FindChestInfo>();

        int maxProb = 0;
        for(int i = 0; i < targetList.Count; i++)
        {
            // A character row is spread over every character the user owns. Each one gets prob
            // divided by the owned count using integer division: prob 100 over 3 owned characters
            // gives 33 each and adds 99 to maxProb. With no owned characters the row adds nothing.
            if (targetList[i].itemType == GameObjectType.character)
            {
                List<int> listCharacterNo = Immortal<UserDataManager>.instance.GetUserCharacterNoList();
                if (listCharacterNo.Count > 0)
                {
                    int prob = (int)Mathf.Floor(targetList[i].prob / listCharacterNo.Count);
                    for (int j = 0; j < listCharacterNo.Count; j++)
                    {
                        // probSum is the running total up to and including this entry, so the
                        // entry covers the range from probSum - prob up to but not including
                        // probSum.
                        maxProb += prob;

                        FindChestInfo addData = new FindChestInfo();
                        addData.ItemType = targetList[i].itemType;
                        addData.Item = listCharacterNo[j];
                        addData.Amount = targetList[i].amount;
                        addData.prob = prob;
                        addData.probSum = maxProb;
                        addData.goods = targetList[i].goods;
                        successRewardList.Add(addData);
                    }
                }
                // Clearing is harmless because GetUserCharacterNoList builds a new list on every
                // call.
                listCharacterNo.Clear();
            }
            else if(targetList[i].itemType == GameObjectType.gold)
            {
                maxProb += targetList[i].prob;

                FindChestInfo addData = new FindChestInfo();
                addData.ItemType = targetList[i].itemType;
                addData.Item = targetList[i].item;
                addData.Amount = targetList[i].amount;
                addData.prob = targetList[i].prob;
                addData.probSum = maxProb;
                addData.goods = targetList[i].goods;
                successRewardList.Add(addData);
            }
        }

        // Each draw picks the first entry whose probSum exceeds the random value. Example with
        // weights gold 50, A 25 and B 25 (sums 50, 75, 100): a roll of 60 picks A, maxProb drops
        // to 75 and B's sum drops to 75, so the remaining ranges stay contiguous.
        for(int i = 0; i < selectCount; i++)
        {
            // Range(0, maxProb) returns 0 to maxProb - 1. An entry with weight 0 has the same
            // probSum as the entry before it, or 0 if it is first, so it is never chosen.
            int prob = UnityEngine.Random.Range(0, maxProb);
            bool isSuccess = false;
            int rewardProb = 0;

            Debug.Log("Find Prob " + prob + "/" + maxProb);
            // Once every entry is taken the list is empty and later draws add nothing, so the
            // result holds at most as many rewards as there were entries.
            for (int j = 0; j < successRewardList.Count; j++)
            {
                // After a pick, every later entry's sum is lowered by the removed weight. The j--
                // keeps the loop from skipping the entry that slid into the removed slot.
                if (isSuccess)
                    successRewardList[j].probSum -= rewardProb;
                else if (prob < successRewardList[j].probSum)
                {
                    successList.Add(successRewardList[j]);
                    maxProb -= successRewardList[j].prob;
                    rewardProb = successRewardList[j].prob;
                    successRewardList.RemoveAt(j);
                    j--;
                    isSuccess = true;
                }
            }
        }

        // Takes picks out from random positions, so the returned order is shuffled rather than
        // following the draw order.
        while (successList.Count > 0)
        {
            int index = UnityEngine.Random.Range(0, successList.Count);
            resultList.Add(successList[index]);
            successList.RemoveAt(index);
        }
        
        return resultList;
    }

    void LoadShopProductList()
    {
        Immortal<CSVReader>.instance.ReadNew("Table/Table_ShopProductList", (data) =>
        {
            if (data != null)
            {
                for (int dataIndex = 0; dataIndex < data.Count; dataIndex++)
                {
                    TableShopInfo info = new TableShopInfo();
                    info.ProductNo = int.Parse(data[dataIndex]["ProductNo"].ToString());
                    info.ProductCategory = int.Parse(data[dataIndex]["ProductCategory"].ToString());
                    info.ProductCodeGoogle = data[dataIndex]["ProductCodeGoogle"].ToString();
                    info.ProductCodeApple = data[dataIndex]["ProductCodeApple"].ToString();
                    info.Price = float.Parse(data[dataIndex]["Price"].ToString());
                    info.ItemType = int.Parse(data[dataIndex]["ItemType"].ToString());
                    info.Amount = int.Parse(data[dataIndex]["Amount"].ToString());
                    info.BonusAmount = int.Parse(data[dataIndex]["BonusAmount"].ToString());
                    info.Goods = data[dataIndex]["Goods"].ToString();
                    info.Name = int.Parse(data[dataIndex]["Name"].ToString());
                    info.Desc = int.Parse(data[dataIndex]["Desc"].ToString());

                    // A ProductNo already stored is skipped, so the first row for it wins.
                    if (!ShopProductList.ContainsKey(info.ProductNo))
                        ShopProductList.Add(info.ProductNo, info);
                }
            }

            loadCount--;
            if (loadCount == 0)
                LoadFinish();
        });
    }

    void LoadChestShopProductList()
    {
        Immortal<CSVReader>.instance.ReadNew("Table/Table_CardShopProductList", (data) =>
        {
            if (data != null)
            {
                for (int dataIndex = 0; dataIndex < data.Count; dataIndex++)
                {
                    TableChestShopInfo info = new TableChestShopInfo();
                    info.ProductNo = int.Parse(data[dataIndex]["ProductNo"].ToString());
                    info.Category = int.Parse(data[dataIndex]["Category"].ToString());
                    info.ItemType = (GameObjectType)int.Parse(data[dataIndex]["ItemType"].ToString());
                    info.Item = int.Parse(data[dataIndex]["Item"].ToString());
                    info.PriceType1 = (ItemPriceType)int.Parse(data[dataIndex]["PriceType1"].ToString());
                    info.Price1 = int.Parse(data[dataIndex]["Price1"].ToString());
                    info.Amount1 = int.Parse(data[dataIndex]["Amount1"].ToString());
                    info.PriceType2 = (ItemPriceType)int.Parse(data[dataIndex]["PriceType2"].ToString());
                    info.Price2 = int.Parse(data[dataIndex]["Price2"].ToString());
                    info.Amount2 = int.Parse(data[dataIndex]["Amount2"].ToString());
                    info.Goods = data[dataIndex]["Goods"].ToString();
                    info.Name = int.Parse(data[dataIndex]["Name"].ToString());
                    info.Desc = int.Parse(data[dataIndex]["Desc"].ToString());

                    // As with the other product table, the first row for each ProductNo wins.
                    if (!ChestShopProductList.ContainsKey(info.ProductNo))
                        ChestShopProductList.Add(info.ProductNo, info);
                }
            }

            loadCount--;
            if (loadCount == 0)
                LoadFinish();
        });
    }

    void LoadLanguageTable()
    {
        Immortal<CSVReader>.instance.ReadNew("Table/Table_Language", (data) =>
        {
            for (int dataIndex = 0; dataIndex < data.Count; dataIndex++)
            {
                LanguageData info = new LanguageData();
                info.ID = int.Parse(data[dataIndex]["ID"].ToString());
                // One slot per LanguageType value, each filled with an empty LanguageInfo, so a
                // known ID never yields a null slot. Any LanguageType without a column read below
                // keeps a null Text and a FontSize of 0.
                info.Data = new LanguageInfo[(int)LanguageType.Count];
                for (int i = 0; i < info.Data.Length; i++)
                    info.Data[i] = new LanguageInfo();

                info.Data[(int)LanguageType.kor].Text = data[dataIndex]["KOR"].ToString();
                // A font cell that does not parse as an int, such as an empty one, leaves that
                // language's FontSize at 0. The FontSize variable is reused for every language but
                // is stored only after a successful parse.
                int FontSize = 0;
                if(int.TryParse(data[dataIndex]["KOR_Font"].ToString(), out FontSize))
                    info.Data[(int)LanguageType.kor].FontSize = FontSize;

                info.Data[(int)LanguageType.eng].Text = data[dataIndex]["ENG"].ToString();
                if (int.TryParse(data[dataIndex]["ENG_Font"].ToString(), out FontSize))
                    info.Data[(int)LanguageType.eng].FontSize = FontSize;

                info.Data[(int)LanguageType.fr].Text = data[dataIndex]["FR"].ToString();
                if (int.TryParse(data[dataIndex]["FR_Font"].ToString(), out FontSize))
                    info.Data[(int)LanguageType.fr].FontSize = FontSize;

                info.Data[(int)LanguageType.es].Text = data[dataIndex]["ES"].ToString();
                if (int.TryParse(data[dataIndex]["ES_Font"].ToString(), out FontSize))
                    info.Data[(int)LanguageType.es].FontSize = FontSize;

                info.Data[(int)LanguageType.de].Text = data[dataIndex]["DE"].ToString();
                if (int.TryParse(data[dataIndex]["DE_Font"].ToString(), out FontSize))
                    info.Data[(int)LanguageType.de].FontSize = FontSize;

                info.Data[(int)LanguageType.zh_chs].Text = data[dataIndex]["ZH-chs"].ToString();
                if (int.TryParse(data[dataIndex]["ZH-chs_Font"].ToString(), out FontSize))
                    info.Data[(int)LanguageType.zh_chs].FontSize = FontSize;

                info.Data[(int)LanguageType.rus].Text = data[dataIndex]["RU"].ToString();
                if (int.TryParse(data[dataIndex]["RU_Font"].ToString(), out FontSize))
                    info.Data[(int)LanguageType.rus].FontSize = FontSize;

                info.Data[(int)LanguageType.jpn].Text = data[dataIndex]["JA"].ToString();
                if (int.TryParse(data[dataIndex]["JA_Font"].ToString(), out FontSize))
                    info.Data[(int)LanguageType.jpn].FontSize = FontSize;

                info.Data[(int)LanguageType.arb].Text = data[dataIndex]["AR-XA"].ToString();
                if (int.TryParse(data[dataIndex]["AR-XA_Font"].ToString(), out FontSize))
                    info.Data[(int)LanguageType.arb].FontSize = FontSize;

                info.Data[(int)LanguageType.vie].Text = data[dataIndex]["VI"].ToString();
                if (int.TryParse(data[dataIndex]["VI_Font"].ToString(), out FontSize))
                    info.Data[(int)LanguageType.vie].FontSize = FontSize;

                info.Data[(int)LanguageType.zh_cht].Text = data[dataIndex]["ZH-cht"].ToString();
                if (int.TryParse(data[dataIndex]["ZH-cht_Font"].ToString(), out FontSize))
                    info.Data[(int)LanguageType.zh_cht].FontSize = FontSize;



                // A repeated ID keeps its first row.
                if (!LanguageList.ContainsKey(info.ID))
                    LanguageList.Add(info.ID, info);
            }

            loadCount--;
            if (loadCount == 0)
                LoadFinish();
        });
    }

    /// <summary>
    /// type is cast straight to an array index; the result is null only when the ID has no row.
    /// </summary>
    public LanguageInfo GetLanguageWord(int ID, LanguageType type)
    {
        if (LanguageList.ContainsKey(ID))
            return LanguageList[ID].Data[(int)type];
        else
            return null;
    }
}
