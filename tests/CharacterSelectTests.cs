/*
 * Drives the character select popup through text commands and checks five things: the shop list,
 * buying with gold, upgrading, unlocking by ad views, and the three open modes (0, 1, 2). Each
 * test writes a fresh save with Save, opens the popup with a mode argument and calls OnSelect,
 * OnBuy, OnUpgrade or OnShowAds on named children. It then reads texts and active flags back.
 * Timed effects are stepped with wait commands, so the asserts before and after a wait see states
 * that differ only by elapsed time.
 */
using Xunit;

public class CharacterSelectTests : Scene
{
    /// <summary>
    /// Child paths add the list index under contentsParent. In mode 0, index i is character i+1:
    /// index 3 buys character 4 and index 4 unlocks character 5.
    /// </summary>
    const string Popup = "Pop_CharacterSelect";

    [Fact]
    public void ShopListsByNumberSelectsFirstOwnedAndShowsEachPriceKind()
    {
        // The save holds 100 gold, starter characters 1 and 2, one recorded ad view for character
        // 5 and loginDay 2. The extra text goes inside userData and the etc text inside etcInfo.
        Start(Save(100, extra: ",\"characterShowAdsList\":[{\"characterNo\":5,\"count\":1}]", etc: "\"loginDay\":2"));
        Run("UIPopupManager OpenPopup_CharacterSelect 0");

        Assert.Equal("Archer", Text(Popup + "/contentsParent/0/characterName"));
        Assert.Equal("Ninja", Text(Popup + "/contentsParent/5/characterName"));
        // Mode 0 selects the first owned character on open, so its upgrade panel shows level 1 and
        // 125 HP for the next level. The 100 gold price appears under buttonUpgradeDisable, and
        // the save has no cards for character 1.
        Assert.True(Active(Popup + "/contentsParent/0/select"));
        Assert.Equal("1", Text(Popup + "/UpgradeInfo/currentLv"));
        Assert.Equal("125", Text(Popup + "/UpgradeInfo/nextHP"));
        Assert.Equal("100", Text(Popup + "/buttonUpgradeDisable/upgradePriceDisable"));

        // The four locked items each show a different unlock kind: level (item 2), gold price
        // (item 3), ad views (item 4) and login days (item 5).
        Run(Popup + "/contentsParent/2 OnSelect");
        Assert.Equal("Unlocks at level 3", Text(Popup + "/UnlockInfo/UnlockLoginDesc"));
        Run(Popup + "/contentsParent/3 OnSelect");
        // Rogue costs 500 gold and the save has 100, so only the disabled buy button is active and
        // it carries the price.
        Assert.True(Active(Popup + "/buttonBuyDisable"));
        Assert.False(Active(Popup + "/buttonBuy"));
        Assert.Equal("500", Text(Popup + "/buttonBuyDisable/buttonBuyDisableText"));
        Run(Popup + "/contentsParent/4 OnSelect");
        // The count comes from characterShowAdsList in the save: 1 of the 3 views needed.
        Assert.Equal("1/3", Text(Popup + "/buttonBuyAds/buyAdsCount"));
        Run(Popup + "/contentsParent/5 OnSelect");
        Assert.Equal("Login days left: 4", Text(Popup + "/UnlockInfo/UnlockLoginDesc"));
    }

    [Fact]
    public void BuyWithGoldOwnsTheCharacterAndTooLittleGoldChangesNothing()
    {
        // 499 gold is one short of the 500 price, so OnBuy leaves the gold and the owned list
        // unchanged.
        Start(Save(499));
        Run("UIPopupManager OpenPopup_CharacterSelect 0");
        Run(Popup + "/contentsParent/3 OnSelect");
        Run(Popup + " OnBuy");
        Assert.Equal(499, User.GetGold());
        Assert.Null(User.GetCharacterInfo(4));

        // AddGold(1) makes exactly 500. The popup is reopened and item 3 selected again before
        // buying.
        User.AddGold(1);
        Run("UIPopupManager OpenPopup_CharacterSelect 0");
        Run(Popup + "/contentsParent/3 OnSelect");
        Run(Popup + " OnBuy");
        // The buy spends all 500 gold, adds character 4 at level 1 and opens the new-character
        // popup. It also refreshes the item, the upgrade panel and the top bar gold.
        Assert.Equal(0, User.GetGold());
        Assert.Equal(1, User.GetCharacterInfo(4).lv);
        Assert.Equal("Rogue", Text("Popup_GetCharacter/characterName"));
        Assert.Equal("Lv.1", Text(Popup + "/contentsParent/3/lv"));
        Assert.True(Active(Popup + "/UpgradeInfo"));
        Assert.Equal("0", Text("goldGem/gold/goldAmount"));
    }

    [Fact]
    public void UpgradeSpendsGoldAndCardsUpToTheMaxLevel()
    {
        // Character 1 starts at level 1 with 7 cards and 400 gold. The first upgrade costs 100
        // gold and 2 cards (400→300, 7→5). The second costs 300 gold (300→0) and reaches level 3,
        // the last level.
        Start(Save(400, "{\"characterNo\":1,\"lv\":1,\"amount\":7}"));
        Run("UIPopupManager OpenPopup_CharacterSelect 0");
        // Console output is captured to find the logged event, which names character 1 and level
        // 2.
        var log = new System.IO.StringWriter();
        System.Console.SetOut(log);
        Run(Popup + " OnUpgrade");
        Assert.Contains("UpgradeCharacter_1_2", log.ToString());
        Assert.Equal(2, User.GetCharacterInfo(1).lv);
        Assert.Equal(5, User.GetCharacterInfo(1).amount);
        Assert.Equal(300, User.GetGold());
        // The saved data changes at once, but the shown level stays 1 while the level-up effect
        // plays. After 0.6 seconds the effect hides and the panel reads 2.
        Assert.True(Active(Popup + "/LvUpEffect"));
        Assert.Equal("1", Text(Popup + "/UpgradeInfo/currentLv"));

        Run("wait 0.6");
        Assert.False(Active(Popup + "/LvUpEffect"));
        Assert.Equal("2", Text(Popup + "/UpgradeInfo/currentLv"));
        Run(Popup + " OnUpgrade");
        Run("wait 0.6");
        Assert.Equal(3, User.GetCharacterInfo(1).lv);
        Assert.Equal(0, User.GetGold());
        // At the top level the max button replaces the upgrade panel.
        Assert.True(Active(Popup + "/buttonUpgradeMax"));
        Assert.False(Active(Popup + "/UpgradeInfo"));
    }

    [Fact]
    public void AdViewsCountUpToThePriceAndThenOwnTheCharacter()
    {
        // No ad views are saved, so the count starts at 0 of the 3 needed.
        Start(Save(0));
        Run("UIPopupManager OpenPopup_CharacterSelect 0");
        Run(Popup + "/contentsParent/4 OnSelect");
        Run(Popup + " OnShowAds");
        Run(Popup + " OnShowAds");
        Assert.Equal("2/3", Text(Popup + "/buttonBuyAds/buyAdsCount"));
        Assert.Null(User.GetCharacterInfo(5));

        // The third view reaches the price: character 5 becomes owned, its popup opens and the
        // loading overlay is hidden again.
        Run(Popup + " OnShowAds");
        Assert.NotNull(User.GetCharacterInfo(5));
        Assert.Equal("Monk", Text("Popup_GetCharacter/characterName"));
        Assert.False(Active("Pop_Loading"));
    }

    [Fact]
    public void PickBeforeMatchStartsItAndClosingWithoutPickReturnsToMenu()
    {
        // Mode 1 asks for a pick before a match, and closing without a pick falls back to the main
        // menu.
        Start(Save(0));
        Run("UIPopupManager OpenPopup_CharacterSelect 1");
        Run("UIPopupManager ClosePopup");
        Assert.True(Active("UIManager/main"));

        Run("UIPopupManager OpenPopup_CharacterSelect 1");
        Assert.Equal("Archer", Text(Popup + "/contentsParent/0/characterName"));
        Assert.True(Active(Popup + "/buttonSelect"));
        Run(Popup + " OnSelect");
        // Selecting sets the play character to 1, closes the popup and hides the main menu.
        Assert.Equal("1\n", Run("GamePlayManager GetPlayCharacterNo"));
        Assert.False(Active(Popup));
        Assert.False(Active("UIManager/main"));
    }

    [Fact]
    public void ChangeDuringMatchStaysOpenAndThePlayedCharacterWaitsItsRespawnTime()
    {
        // Character 1 is put into play first, so mode 2 opens as a change during a match. It has
        // no close button and stays open on a back-button close, even though that call returns
        // true.
        Start(Save(0));
        Run("GamePlayManager SelectCharacter 1");
        Run("UIPopupManager OpenPopup_CharacterSelect 2");
        Assert.False(Active(Popup + "/buttonClose"));
        Assert.Equal("true\n", Run("UIPopupManager ClosePopup true"));
        Assert.True(Active(Popup));

        // The mode 2 list starts with Knight, and item 1 shows a wait timer.
        Assert.Equal("Knight", Text(Popup + "/contentsParent/0/characterName"));
        Run(Popup + "/contentsParent/1 OnSelect");
        Assert.False(Active(Popup + "/buttonSelect"));
        // The timer counts down: it reads 2 after 2.5 seconds and is gone after 4.1 seconds, when
        // the select button returns.
        Run("wait 2.5");
        Assert.Equal("2", Text(Popup + "/contentsParent/1/wait/waitTime"));
        Run("wait 1.6");
        Assert.False(Active(Popup + "/contentsParent/1/wait"));
        Assert.True(Active(Popup + "/buttonSelect"));
    }
}
