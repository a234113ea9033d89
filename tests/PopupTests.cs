/*
 * Checks the popup manager's stack and each popup opened through it, either by command or in code
 * through Popups. Open popups share PopupBG, which sits just below the top one. ClosePopup closes
 * the top popup first. The back-button form (true) leaves result, get-character and chest-open
 * popups in place. Notice, level-up and get-character take callbacks, so they are opened in code
 * to see what each callback receives. Index reads a sibling position, which is how drawing order
 * is checked.
 */
using System.Linq;
using Xunit;

public class PopupTests : Scene
{
    static UIPopupManager Popups => MonoBehaviourSingleton<UIManager>.instance.GetPopup;
    static int Index(string path) => Host.Find(path).transform.GetSiblingIndex();

    [Fact]
    public void StackShowsTopAboveBackgroundAndClosesTopFirst()
    {
        Start(Save(0));
        Run("UIPopupManager OpenPopup_CharacterSelect 0");
        // Opening character select does not show the video banner.
        Assert.False(MonoBehaviourSingleton<BannerManager>.instance.videoBannerShown);
        Run("UIPopupManager OpenPopup_Setting");
        // The background sits directly below the newest popup, and Setting sits above character
        // select.
        Assert.Equal(Index("Popup_Setting") - 1, Index("PopupBG"));
        Assert.True(Index("Popup_Setting") > Index("Pop_CharacterSelect"));

        // The back-button close removes Setting while character select keeps the background.
        Assert.Equal("true\n", Run("UIPopupManager ClosePopup true"));
        Assert.False(Active("Popup_Setting"));
        Assert.True(Active("PopupBG"));
        // Closing character select clears its model container and hides the background. With
        // nothing left open, ClosePopup returns false.
        Run("UIPopupManager ClosePopup");
        Assert.Equal(0, Host.Find("Pop_CharacterSelect/characterPos").transform.childCount);
        Assert.False(Active("PopupBG"));
        Assert.Equal("false\n", Run("UIPopupManager ClosePopup"));

        Run("UIPopupManager ShowLoadingUI true");
        Assert.True(Active("Pop_Loading"));
        Run("UIPopupManager ShowLoadingUI false");
        Assert.False(Active("Pop_Loading"));
    }

    [Fact]
    public void BackButtonLeavesResultGetCharacterAndChestOpenOpen()
    {
        Start(Save(0));
        Run("UIPopupManager OpenPopup_GameResult {\"myCharacterNo\":1}");
        Run("UIPopupManager OpenPopup_GetCharacter 1");
        Run("UIPopupManager OpenPopup_ChestOpen {\"list\":[]}");
        // Popups are checked in the reverse of their opening order, so each step works on the top
        // one. The back-button close leaves it open and a plain close removes it.
        foreach (string popup in new[] { "Popup_ChestOpen", "Popup_GetCharacter", "Pop_GameResult" })
        {
            Run("UIPopupManager ClosePopup true");
            Assert.True(Active(popup));
            Run("UIPopupManager ClosePopup");
            Assert.False(Active(popup));
        }
    }

    [Fact]
    public void NoticeShowsTheTextAndButtonsAndHandsThePressedButton()
    {
        Start(Save(0));
        int pressed = -1;
        // Notice 4001 with OK only hides cancel, and OK passes 1 to the callback. With OKCancel,
        // Cancel passes 0. Both buttons close the notice.
        Popups.OpenPopup_Notice(UIPopupOKStype.OK, 4001, button => pressed = button);
        Assert.Equal("Not enough gold", Text("Pop_Notice/message"));
        Assert.False(Active("Pop_Notice/buttonCancel"));
        Run("Pop_Notice OnOK");
        Assert.Equal(1, pressed);
        Assert.False(Active("Pop_Notice"));

        Popups.OpenPopup_Notice(UIPopupOKStype.OKCancel, 4002, button => pressed = button);
        Assert.True(Active("Pop_Notice/buttonCancel"));
        Run("Pop_Notice OnCancel");
        Assert.Equal(0, pressed);
        Assert.False(Active("Pop_Notice"));
    }

    [Fact]
    public void LevelUpAndGetCharacterCallBackOnClose()
    {
        Start(Save(0));
        int got = 0;
        // Level-up 4 with false shows no reward. Its close callback opens the popup for character
        // 3, whose own callback receives 3. After both close, the background is hidden.
        Popups.OpenPopup_LevelUp(4, false, () => Popups.OpenPopup_GetCharacter(3, no => got = no));
        Assert.Equal("4", Text("Pop_LevelUp/grade"));
        Assert.False(Active("Pop_LevelUp/reward"));
        Run("Pop_LevelUp OnClosePopup");
        Assert.False(Active("Pop_LevelUp"));
        Assert.Equal("Wizard", Text("Popup_GetCharacter/characterName"));
        Run("Popup_GetCharacter OnClosePopup");
        Assert.Equal(3, got);
        Assert.False(Active("PopupBG"));
    }

    [Fact]
    public void RankingListsTheBoardBestFirstWithThePlayersOwnLine()
    {
        Start(Save(0));
        Run("UIPopupManager OpenPopup_Ranking");
        // An empty board has no rows and shows "#-" as the player's rank.
        Assert.Empty(Host.Find("Pop_Rank/contentsParent").GetComponentsInChildren<UIScrollItem_ResultCharacter>());
        Assert.Equal("#-", Text("Pop_Rank/myRank"));
        Run("UIPopupManager ClosePopup");

        Run("RankDataManager AddScore a Falcon 300");
        Run("RankDataManager AddScore b Comet 100");
        Run("RankDataManager AddScore me Player 200");
        // Scores 300, 100 and 200 list best first: Falcon in row 0, Comet in row 2 and no row 3.
        // The player is #2 with 200.
        Run("UIPopupManager OpenPopup_Ranking");
        Assert.Equal("Falcon", Text("Pop_Rank/contentsParent/0/nickName"));
        Assert.Equal("Comet", Text("Pop_Rank/contentsParent/2/nickName"));
        Assert.False(Active("Pop_Rank/contentsParent/3"));
        Assert.Equal("#2", Text("Pop_Rank/myRank"));
        Assert.Equal("200", Text("Pop_Rank/myScore"));
        // Updating the own line with key b shows Comet's rank, 3.
        Run("UIPopupManager UpdateRankMyInfo b");
        Assert.Equal("#3", Text("Pop_Rank/myRank"));
    }

    [Fact]
    public void SettingNickNameRateAndLevelInfoShowTheirData()
    {
        // The save sets the nickname Mango, which the nickname popup shows.
        Start(Save(0, extra: ",\"nickName\":\"Mango\""));
        Run("UIPopupManager OpenPopup_Setting");
        Assert.Equal("eng", Text("Popup_Setting/language"));
        Run("UIPopupManager OpenPopup_ChangeNickName");
        Assert.Equal("Mango", Text("Pop_ChangeNickName/nickName"));
        Run("UIPopupManager OpenPopup_Rate");
        Assert.True(Active("Popup_Rate"));

        // Item 1 is selected before the level-up info opens. The info lists three rows, with 130
        // HP in row 1 and a 300 price in row 2.
        Run("UIPopupManager OpenPopup_CharacterSelect 0");
        Run("Pop_CharacterSelect/contentsParent/1 OnSelect");
        Run("UIPopupManager OpenPopup_CharacterLvUpInfo");
        Assert.Equal(3, Host.Find("Popup_CharacterLvUpInfo/contentsParent").transform.childCount);
        Assert.Equal("130", Text("Popup_CharacterLvUpInfo/contentsParent/1/hp"));
        Assert.Equal("300", Text("Popup_CharacterLvUpInfo/contentsParent/2/price"));
    }

    [Fact]
    public void ChestDrawsDistinctRewardsAndTheOpenPopupGivesThem()
    {
        Start(Save(0));
        // This draw gives four rewards: characters 1 and 2, each with prob 30, and gold of 100 and
        // 300. The call with 2 gives two rewards.
        var rewards = Singleton<TableManager>.instance.OpenChest(1, 9);
        Assert.Equal(4, rewards.Count);
        Assert.Equal(new[] { 1, 2 }, rewards.Where(r => r.ItemType == GameObjectType.character).Select(r => r.Item).OrderBy(n => n));
        Assert.All(rewards.Where(r => r.ItemType == GameObjectType.character), r => Assert.Equal(30, r.prob));
        Assert.Equal(new[] { 100, 300 }, rewards.Where(r => r.ItemType == GameObjectType.gold).Select(r => r.Amount).OrderBy(n => n));
        Assert.Equal(2, Singleton<TableManager>.instance.OpenChest(1, 2).Count);

        var chest = new FindChestList();
        chest.list = rewards;
        // The rewards are granted when the popup opens: gold goes 0 + 100 + 300 = 400 and
        // character 2 reaches 2 cards. Each reward gets a row, one of them a card image.
        Popups.OpenPopup_ChestOpen(chest);
        Assert.Equal(400, User.GetGold());
        Assert.Equal(2, User.GetCharacterInfo(2).amount);
        Assert.Equal(4, Host.Find("Popup_ChestOpen/contentsParent").transform.childCount);
        Assert.Contains("Goods_Card(Clone)", Host.Find("Popup_ChestOpen/contentsParent").GetComponentsInChildren<UnityEngine.UI.Image>().Select(i => i.name));
    }
}
