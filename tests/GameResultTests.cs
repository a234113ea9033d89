/*
 * Opens the game result popup with a JSON result and checks what it shows, then the timed reward
 * sequence that follows. Result builds the open command with fixed previous values (10 gems, 20
 * exp, 30 rank score), two gem-rank rows and two kill-rank rows. The second kill row is the
 * player's. Wait commands step the sequence: gold, rank points and exp reach the top bar, level-up
 * and new-character popups come in turn, the chest bar fills, and only then does the exit button
 * show.
 */
using Xunit;

public class GameResultTests : Scene
{
    const string Popup = "Pop_GameResult";

    /// <summary>
    /// The kill row marked isMe (rank 3, 20 rank points, 60 gold) is what the my-kill fields show.
    /// The defaults give 120 gold, no exp, no gems and no rank data.
    /// </summary>
    static string Result(int gold = 120, int addExp = 0, int gem = 0, int prevGrade = 1, bool rankData = false) =>
        "UIPopupManager OpenPopup_GameResult {\"gold\":" + gold + ",\"addExp\":" + addExp + ",\"gem\":" + gem + ",\"prevGem\":10,\"prevGrade\":" + prevGrade +
        ",\"prevExp\":20,\"rankScore\":30,\"rankData\":" + (rankData ? "true" : "false") + ",\"myCharacterNo\":2," +
        "\"characterRankGem\":[{\"rank\":1,\"nickName\":\"Falcon\",\"gem\":50},{\"rank\":2,\"nickName\":\"Player\",\"gem\":45}]," +
        "\"characterRankKill\":[{\"rank\":1,\"killCount\":5},{\"rank\":3,\"killCount\":3,\"rankPoint\":20,\"gold\":60,\"isMe\":true}]}";

    [Fact]
    public void OpenShowsTheResultAndNoGemsShowsExitAfterTheRewards()
    {
        Start(Save(1000));
        Run(Result());
        Assert.Equal("+120", Text(Popup + "/getGold"));
        Assert.Equal("3", Text(Popup + "/mykillRank"));
        Assert.Equal("rd", Text(Popup + "/mykillRankPostFix"));
        Assert.Equal("20", Text(Popup + "/mykillRankPoint"));
        Assert.Equal("60", Text(Popup + "/mykillGold"));
        Assert.Equal("Falcon", Text(Popup + "/contentsParentGem/0/nickName"));
        // Only two gem-rank rows are given, so a third row is not active.
        Assert.False(Active(Popup + "/contentsParentGem/2"));
        // The model for myCharacterNo 2 is built as a Knight clone under characterPos.
        Assert.Equal("Knight(Clone)", Host.Find(Popup + "/characterPos/0").name);
        Assert.False(Active(Popup + "/buttonExit"));

        // With no gems and no exp, the exit button shows after 1.1 seconds.
        Run("wait 1.1");
        Assert.True(Active(Popup + "/buttonExit"));
    }

    [Fact]
    public void RewardsFlyToTheTopBarAndMoveGoldRankPointsAndExp()
    {
        Start(Save(1000));
        Run(Result(addExp: 30));
        Run("wait 1.1");
        // After 1.1 seconds the rank points read 30 (rankScore) while the gold still reads 1000.
        // After one more second the gold reads 1120 (1000 + 120) and the exp reads 50/100 (prevExp
        // 20 + addExp 30).
        Assert.Equal("30", Text("goldGem/rankPointAmount"));
        Assert.Equal("1000", Text("goldGem/gold/goldAmount"));
        Run("wait 1");
        Assert.Equal("1120", Text("goldGem/gold/goldAmount"));
        Assert.Equal("50/100", Text("lvExp/exp"));
        Assert.True(Active(Popup + "/buttonExit"));
    }

    [Fact]
    public void LevelUpGivesUnlockedCharactersThenShowsEachPopupInTurn()
    {
        // The save has grade 3 and 30 exp is added. After 2 seconds character 3 is owned and the
        // level-up popup shows grade 3 with its reward.
        Start(Save(0, extra: ",\"grade\":3,\"chestOpenStep\":9"));
        Run(Result(addExp: 30, gem: 5));
        Run("wait 2");
        Assert.NotNull(User.GetCharacterInfo(3));
        Assert.Equal("3", Text("Pop_LevelUp/grade"));
        Assert.True(Active("Pop_LevelUp/reward"));

        // Closing the level-up popup opens the new-character popup for Wizard. That popup hides
        // the result's model and exit button until it is closed too.
        Run("Pop_LevelUp OnClosePopup");
        Assert.Equal("Wizard", Text("Popup_GetCharacter/characterName"));
        Assert.False(Active(Popup + "/characterPos"));
        Assert.False(Active(Popup + "/buttonExit"));
        Run("Popup_GetCharacter OnClosePopup");
        Assert.True(Active(Popup + "/characterPos"));
        Assert.True(Active(Popup + "/buttonExit"));
    }

    [Fact]
    public void ChestBarCountsGemsInStepsByTheGemsEarnedThenShowsExit()
    {
        // With prevGem 10 and 150 gems earned, the bar reads 10/20 after 1.1 seconds and the
        // slider reads 50 (10 of 20 as a percent). After 3.5 seconds it reads 160/20 (10 + 150).
        // After 5.3 seconds the chest plays its disappear clip and the exit button shows.
        Start(Save(0));
        Run(Result(gem: 150));
        Run("wait 1.1");
        Assert.Equal("10/20", Text(Popup + "/ChestBox/gemAmount"));
        Assert.Equal(50f, Host.Find(Popup + "/ChestBox/gemFill").GetComponent<UnityEngine.UI.Slider>().value);
        Run("wait 2.4");
        Assert.Equal("160/20", Text(Popup + "/ChestBox/gemAmount"));
        Assert.False(Active(Popup + "/buttonExit"));
        Run("wait 1.8");
        Assert.True(Host.Find(Popup + "/ChestBox").GetComponent<UnityEngine.Animation>().IsPlaying("UI_Chest_Result_DisAppear_01"));
        Assert.True(Active(Popup + "/buttonExit"));
    }

    [Theory]
    [InlineData(50, 150, "#2", "#1", "UI_Result_Ranking_UP_01")]
    [InlineData(150, 50, "#1", "#2", "UI_Result_Ranking_Down_01")]
    [InlineData(150, 160, "", "#1", "UI_Result_Ranking_Stay_02")]
    public void RankingShowsThePreviousAndNewRankWithItsAnimation(int before, int after, string prev, string now, string clip)
    {
        // Falcon's 100 is the fixed other score, and the player's score goes from before to after.
        // 50→150 moves #2 to #1 with the Up clip. 150→50 drops #1 to #2 with the Down clip.
        // 150→160 stays first, leaves the previous rank empty and plays the Stay clip.
        Start(Save(0));
        Run("RankDataManager AddScore other Falcon 100");
        Run("RankDataManager AddScore me Player " + before);
        Run("RankDataManager AddScore me Player " + after);
        Run(Result(rankData: true));
        Assert.Equal(prev, Text(Popup + "/Ranking/RankPrev"));
        Assert.Equal(now, Text(Popup + "/Ranking/RankNew"));
        Assert.True(Host.Find(Popup + "/Ranking").GetComponent<UnityEngine.Animation>().IsPlaying(clip));
    }

    [Fact]
    public void ExitReturnsTheModelEndsTheMatchAndShowsTheMainMenu()
    {
        Start(Save(0));
        // Character 2 is selected and play started, so the exit has a running match to end.
        Run("GamePlayManager SelectCharacter 2");
        Run("GameManager GamePlayStart");
        Run(Result());
        Run("wait 1.1");
        var log = new System.IO.StringWriter();
        System.Console.SetOut(log);
        Run(Popup + " OnShare");
        Assert.Contains("Share", log.ToString());

        // Skipping the ad closes the popup, removes the model, resets the play character to 0 and
        // shows the main menu without the popup background.
        Run(Popup + " OnSkipAds");
        Assert.False(Active(Popup));
        Assert.Equal(0, Host.Find(Popup + "/characterPos").transform.childCount);
        Assert.Equal("0\n", Run("GamePlayManager GetPlayCharacterNo"));
        Assert.True(Active("UIManager/main"));
        Assert.False(Active("UIManager/popup/PopupBG"));

        // The highscore service is marked ready only for this open. With recording true in the
        // result, the share panel shows.
        MonoBehaviourSingleton<MegacoolHighscore>.instance.ready = true;
        Run(Result().Replace("\"rankData\"", "\"recording\":true,\"rankData\""));
        MonoBehaviourSingleton<MegacoolHighscore>.instance.ready = false;
        Assert.True(Active(Popup + "/ShareUI"));
    }
}
