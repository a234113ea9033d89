/*
 * Checks table lookups, rank-point rows and save persistence against the shipped data, without
 * opening any popup. Keys outside the data give null, or -1 for grade exp. A second Start re-reads
 * the same data folder, so each change made through UserDataManager must come back after it.
 */
using System;
using Xunit;

public class DataTests : Scene
{
    [Fact]
    public void TablesAnswerFromTheShippedData()
    {
        Start(Save(0));
        var tables = Singleton<TableManager>.instance;
        Assert.Equal("Rogue", tables.GetCharacterInfo(4).Name);
        Assert.Equal(ItemPriceType.showAds, tables.GetCharacterInfo(5).PriceType);
        // Character 7 has no row. Ability levels for character 2 run from 1 to 3, so both 0 and 4
        // give null.
        Assert.Null(tables.GetCharacterInfo(7));
        Assert.Equal(160f, tables.GetCharacterAbilityInfo(2, 3).hp);
        Assert.Null(tables.GetCharacterAbilityInfo(2, 4));
        Assert.Null(tables.GetCharacterAbilityInfo(2, 0));
        Assert.Equal(new[] { 1, 2, 1, 2, 1, 2, 1 }, tables.GetEnemyAllocInfo(1).CharacterLv);
        // An index equal to the count is already past the last row.
        Assert.Null(tables.GetEnemyAllocInfo(tables.GetEnemyAllocInfoCount()));
        Assert.Equal(800, tables.GetGradeExp(4));
        // Grade exp marks a missing grade with -1 rather than null.
        Assert.Equal(-1, tables.GetGradeExp(5));
        Assert.Equal(60, tables.GetChestInfo(2).needGem);
        Assert.Null(tables.GetChestInfo(4));
        Assert.Equal("[FR] Buy with gold", tables.GetLanguageWord(1002, LanguageType.fr).Text);
        // The game's current language resolves word 1002 to the English text.
        Assert.Equal("Buy with gold", tables.GetLanguageWord(1002, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType).Text);
        Assert.Null(tables.GetLanguageWord(9999, LanguageType.eng));
        // Nicknames are drawn at random, so 50 draws are checked. Each must be a list name, a
        // lowercased list name, or "Player" followed by seven digits.
        for (int i = 0; i < 50; i++)
        {
            string name = tables.GetNickName();
            Assert.True(tables.UserNickNameList.Contains(name) || tables.UserNickNameList.Exists(n => n.ToLower() == name)
                || System.Text.RegularExpressions.Regex.IsMatch(name, "^Player[0-9]{7}$"), name);
        }
    }

    [Fact]
    public void RankPointGivesRankOneFirstAndNullOutsideTheRows()
    {
        Start(Save(0));
        var config = MonoBehaviourSingleton<GamePlayConfig>.instance;
        Assert.Equal(100, config.GetRankPoint(1).rewardGold);
        // Rank 1 is the first row and the count is the last valid rank; 0 and count+1 fall
        // outside.
        Assert.Equal(10, config.GetRankPoint(config.GetRankPointCount).rewardRankPoint);
        Assert.Null(config.GetRankPoint(0));
        Assert.Null(config.GetRankPoint(config.GetRankPointCount + 1));
    }

    [Fact]
    public void ChangesStayAfterARestartAndANewDayAddsALoginDay()
    {
        // Days since 1970 minus one puts lastLoginDay at yesterday, so this start counts a new day
        // and login day 2 becomes 3.
        int yesterday = (int)(DateTime.Now.Date - new DateTime(1970, 1, 1)).TotalDays - 1;
        Start(Save(100, etc: "\"loginDay\":2,\"lastLoginDay\":" + yesterday));
        Assert.Equal(3, User.GetLoginDay());
        User.UseGold(40);
        User.AddNewCharacter(6);
        User.SetCharacterLv(1, 2);
        User.AddCharacterCardAmount(2, 4);
        User.AddCharacterShowAdsAmount(5);
        User.SetShopCardState(3, 1);

        // Start without a save reads the files written by the run before. The login day stays 3,
        // because the same day does not add another.
        Start();
        Assert.Equal(60, User.GetGold());
        Assert.Equal(new[] { 1, 2, 6 }, User.GetUserCharacterNoList());
        Assert.Equal(2, User.GetCharacterInfo(1).lv);
        Assert.Equal(4, User.GetCharacterInfo(2).amount);
        Assert.Equal(1, User.GetCharacterShowAdsCount(5));
        Assert.Equal(1, User.GetShopCardState(3));
        // A shop card with no saved state reads 0.
        Assert.Equal(0, User.GetShopCardState(1));
        Assert.Equal(3, User.GetLoginDay());
    }
}
