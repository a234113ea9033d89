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
    /// <summary>
    /// 0 means not yet created, 1 means no chest, and 2 means the chest was given.
    /// </summary>
    public int state; // 0->아직 안만듬, 1-> 노상자, 2->상자줌
}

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
    /// Gold and gem are stored as lists of value pairs rather than plain ints.
    /// </summary>
    public List<UserDataInt> goldList = new List<UserDataInt>();
    public List<UserDataInt> gemList = new List<UserDataInt>();

	public List<UserCharacterInfo> characterList = new List<UserCharacterInfo>();

    public int shopChestRefreshTime = 0;
    public int shopCardRefreshTime = 0;

    public List<UserShopCardInfo> shopCardList = new List<UserShopCardInfo>();

    public int openFreeChestState = 0;
    /// <summary>
    /// Starts at 1, matching the chestStep keys used by GetChestInfo.
    /// </summary>
    public int chestOpenStep = 1;
    public int chestOpenRemainTime = 0;

    public List<UserCharacterShowAdsInfo> characterShowAdsList = new List<UserCharacterShowAdsInfo>();

    public int useGoldCoupon = 0;
}

[Serializable]
public class UserEtcInfo
{
    public int soundState;          // 0 -> 소리: on , 1 -> 소리 off
    /// <summary>
    /// 0 means on, 1 means off by the button setting, and 2 means off by the system setting.
    /// </summary>
    public int notificationState;   // 0 -> 알림: on, 1 -> 버튼설정: off, 2 -> 전체설정: off

    public int languageType;

    public int reviewState;         // 앱리뷰 상태

    public int battleCount;         // 게임 진행 수
    public int changeNickNameCount; // 닉네임 변경 횟수

    /// <summary>
    /// The position in the enemy line-up table used for the next appearance.
    /// </summary>
    public int enemyIndex;          // 적 등장 인덱스

    public int lastLoginDay;        // 가장 최근 로긴 날짜
    public int loginDay;            // 로긴 카운트
}
