/*
 * Keeps the player's currency, owned characters and levels, shop card states, chest progress and
 * login count in memory and mirrors them to one file. UserData and UserEtcInfo are written
 * together through the nested SaveData wrapper with JsonUtility, and every setter rewrites the
 * whole file. Load must run before the getters return saved values. For a new user it also needs
 * TableManager's character table already loaded, because the starting characters come from
 * GetLvUpUnlockCharacter.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class UserBasicInfo
{
    public int gem;
    public int gold;
}

[Serializable]
public class UserCharacterInfo
{
    public int characterNo;
    public int lv;
    public int amount;
}

[Serializable]
public class UserFreeCharacterInfo
{
    public int characterNo;
}

[Serializable]
public class UserCharacterShowAdsInfo
{
    public int characterNo;
    public int count;
}

[Serializable]
public class UserShopCardInfo
{
    public int cardNo;
    public int state; // 0->아직 안만듬, 1-> 노상자, 2->상자줌
}

/// <summary>
/// One currency change; a balance is the sum of the value of every entry in its list.
/// </summary>
[Serializable]
public class UserDataInt
{
    public int value;
    public int randValue;
}

[Serializable]
public class UserData
{
	public string UserKey = "";
	public string nickName = "Player";
	
    public int grade = 1;
	public int exp = 0;

    /// <summary>
    /// Every AddGold or UseGold appends an entry here, so the list grows with each change.
    /// </summary>
    public List<UserDataInt> goldList = new List<UserDataInt>();
    public List<UserDataInt> gemList = new List<UserDataInt>();

	public List<UserCharacterInfo> characterList = new List<UserCharacterInfo>();

    public int shopChestRefreshTime = 0;
    public int shopCardRefreshTime = 0;

    public List<UserShopCardInfo> shopCardList = new List<UserShopCardInfo>();

    public int openFreeChestState = 0;
    public int chestOpenStep = 1;
    public int chestOpenRemainTime = 0;

    public List<UserCharacterShowAdsInfo> characterShowAdsList = new List<UserCharacterShowAdsInfo>();

    public int useGoldCoupon = 0;
}

[Serializable]
public class UserEtcInfo
{
    public int soundState;          // 0 -> 소리: on , 1 -> 소리 off
    public int notificationState;   // 0 -> 알림: on, 1 -> 버튼설정: off, 2 -> 전체설정: off

    public int languageType;

    public int reviewState;         // 앱리뷰 상태

    public int battleCount;         // 게임 진행 수
    public int changeNickNameCount; // 닉네임 변경 횟수

    public int enemyIndex;          // 적 등장 인덱스

    public int lastLoginDay;        // 가장 최근 로긴 날짜
    public int loginDay;            // 로긴 카운트
}

/// <summary>
/// The user's data, kept in one JSON save file in Application.persistentDataPath. Every change is
/// saved at once.
/// </summary>
public class UserDataManager : Immortal<UserDataManager>
{
    /// <summary>
    /// Groups both objects into one JSON document for JsonUtility.
    /// </summary>
    [Serializable]
    class SaveData
    {
        public UserData userData = new UserData();
        public UserEtcInfo etcInfo = new UserEtcInfo();
    }

    UserData userData = new UserData();
    UserEtcInfo etcInfo = new UserEtcInfo();

    string SavePath => System.IO.Path.Combine(Application.persistentDataPath, "UserData.json");

    /// <summary>
    /// Loads the save file; a new user gets a new key and the characters open at grade 1. Each
    /// start on a new day adds one login day.
    /// </summary>
    public void Load()
    {
        if (System.IO.File.Exists(SavePath))
        {
            SaveData save = JsonUtility.FromJson<SaveData>(System.IO.File.ReadAllText(SavePath));
            userData = save.userData;
            etcInfo = save.etcInfo;
        }
        else
        {
            userData = new UserData();
            etcInfo = new UserEtcInfo();
            // The "N" format gives 32 hex digits with no hyphens.
            userData.UserKey = Guid.NewGuid().ToString("N");
            // Runs at grade 1 against TableManager.CharacterList. Each AddNewCharacter saves on
            // its own, before the final Save below.
            foreach (int characterNo in GetLvUpUnlockCharacter())
                AddNewCharacter(characterNo);
        }

        // Whole days from 1970-01-01 to today's local date, so the value changes at local
        // midnight. Any day other than the stored one adds one login day.
        int today = (int)(DateTime.Now.Date - new DateTime(1970, 1, 1)).TotalDays;
        if (etcInfo.lastLoginDay != today)
        {
            etcInfo.lastLoginDay = today;
            etcInfo.loginDay++;
        }
        // Saves even when nothing changed, which also writes the file for a new user.
        Save();
    }

    void Save()
    {
        // CreateDirectory does nothing if the folder already exists.
        System.IO.Directory.CreateDirectory(Application.persistentDataPath);
        SaveData save = new SaveData();
        save.userData = userData;
        save.etcInfo = etcInfo;
        // The JSON is pretty-printed, and the whole file is replaced on every save.
        System.IO.File.WriteAllText(SavePath, JsonUtility.ToJson(save, true));
    }

    public string GetUserKey() { return userData.UserKey; }
    public string GetNickName() { return userData.nickName; }
    public int GetGrade() { return userData.grade; }
    public int GetExp() { return userData.exp; }
    public int GetLoginDay() { return etcInfo.loginDay; }
    public int GetChestStep() { return userData.chestOpenStep; }

    /// <summary>
    /// In TimeManager.GetCurrentTime's unit, minutes.
    /// </summary>
    public int GetChestOpenTime() { return userData.chestOpenRemainTime; }

    /// <summary>
    /// The balance is the sum of every recorded change: after AddGold(100) and UseGold(30) the list
    /// holds 100 and -30, and this returns 70.
    /// </summary>
    public int GetGold()
    {
        int gold = 0;
        foreach (UserDataInt one in userData.goldList)
            gold += one.value;
        return gold;
    }

    public int GetGem()
    {
        int gem = 0;
        foreach (UserDataInt one in userData.gemList)
            gem += one.value;
        return gem;
    }

    public void AddGold(int amount)
    {
        UserDataInt gold = new UserDataInt();
        gold.value = amount;
        userData.goldList.Add(gold);
        Save();
    }

    /// <summary>
    /// Records -amount as one more entry in the gold list.
    /// </summary>
    public void UseGold(int amount)
    {
        AddGold(-amount);
    }

    /// <summary>
    /// Returns a new list on each call, in ownership order, so callers may clear it without
    /// touching the saved data.
    /// </summary>
    public List<int> GetUserCharacterNoList()
    {
        List<int> list = new List<int>();
        foreach (UserCharacterInfo one in userData.characterList)
            list.Add(one.characterNo);
        return list;
    }

    public UserCharacterInfo GetCharacterInfo(int characterNo)
    {
        return userData.characterList.Find(one => one.characterNo == characterNo);
    }

    /// <summary>
    /// Does nothing for a character already owned; a new one starts at lv 1 with 0 cards.
    /// </summary>
    public void AddNewCharacter(int characterNo)
    {
        if (GetCharacterInfo(characterNo) != null)
            return;
        UserCharacterInfo info = new UserCharacterInfo();
        info.characterNo = characterNo;
        info.lv = 1;
        userData.characterList.Add(info);
        Save();
    }

    /// <summary>
    /// No effect, and no save, for a character the user does not own.
    /// </summary>
    public void AddCharacterCardAmount(int characterNo, int amount)
    {
        UserCharacterInfo info = GetCharacterInfo(characterNo);
        if (info == null)
            return;
        info.amount += amount;
        Save();
    }

    /// <summary>
    /// Like AddCharacterCardAmount, this does nothing for a character that is not owned.
    /// </summary>
    public void SetCharacterLv(int characterNo, int lv)
    {
        UserCharacterInfo info = GetCharacterInfo(characterNo);
        if (info == null)
            return;
        info.lv = lv;
        Save();
    }

    public void UpdateEnemyIndex(int index)
    {
        etcInfo.enemyIndex = index;
        Save();
    }

    public UserCharacterShowAdsInfo GetCharacterShowAdsInfo(int characterNo)
    {
        return userData.characterShowAdsList.Find(one => one.characterNo == characterNo);
    }

    public int GetCharacterShowAdsCount(int characterNo)
    {
        UserCharacterShowAdsInfo info = GetCharacterShowAdsInfo(characterNo);
        return info != null ? info.count : 0;
    }

    /// <summary>
    /// Creates the record on the first call, so the first call leaves count at 1.
    /// </summary>
    public void AddCharacterShowAdsAmount(int characterNo)
    {
        UserCharacterShowAdsInfo info = GetCharacterShowAdsInfo(characterNo);
        if (info == null)
        {
            info = new UserCharacterShowAdsInfo();
            info.characterNo = characterNo;
            userData.characterShowAdsList.Add(info);
        }
        info.count++;
        Save();
    }

    /// <summary>
    /// The default characters open at the user's grade that the user does not own yet.
    /// </summary>
    public List<int> GetLvUpUnlockCharacter()
    {
        List<int> list = new List<int>();
        foreach (var one in Singleton<TableManager>.instance.CharacterList)
        {
            // isDefault must be exactly 1, and the grade check is inclusive, so a character with
            // UnlockLv 1 opens at grade 1.
            if (one.Value.isDefault == 1 && one.Value.UnlockLv <= userData.grade && GetCharacterInfo(one.Key) == null)
                list.Add(one.Key);
        }
        return list;
    }

    /// <summary>
    /// Returns 0 when the card has no record yet.
    /// </summary>
    public int GetShopCardState(int cardNo)
    {
        UserShopCardInfo info = userData.shopCardList.Find(one => one.cardNo == cardNo);
        return info != null ? info.state : 0;
    }

    /// <summary>
    /// Creates a record for an unknown card, then saves.
    /// </summary>
    public void SetShopCardState(int cardNo, int state)
    {
        UserShopCardInfo info = userData.shopCardList.Find(one => one.cardNo == cardNo);
        if (info == null)
        {
            info = new UserShopCardInfo();
            info.cardNo = cardNo;
            userData.shopCardList.Add(info);
        }
        info.state = state;
        Save();
    }
}
