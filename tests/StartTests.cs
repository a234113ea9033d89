/*
 * Runs Start through the Scene base, then checks the loaded table sizes, the starting character
 * list and the main screen, and that restarting keeps the same user key.
 */
using Xunit;

public class StartTests : Scene
{
    [Fact]
    public void StartLoadsTablesGivesStarterCharactersAndShowsMainMenu()
    {
        Start();

        var tables = Singleton<TableManager>.instance;
        Assert.Equal(6, tables.CharacterList.Count);
        Assert.Equal(6, tables.CharacterAbilityList.Count);
        Assert.Equal(4, tables.LvExpList.Count);
        Assert.Equal(4, tables.UserNickNameList.Count);
        Assert.Equal(3, tables.EnemyAllocList.Count);
        Assert.Equal(3, tables.ChestList.Count);
        Assert.Equal(2, tables.ChestRewardList.Count);
        Assert.Equal(3, tables.ShopProductList.Count);
        Assert.Equal(3, tables.ChestShopProductList.Count);
        Assert.Equal(12, tables.LanguageList.Count);
        // Compared exactly, so the trailing newline is part of the expected output.
        Assert.Equal("[1,2]\n", Run("UserDataManager GetUserCharacterNoList"));

        string shown = Run("show UIManager");
        Assert.Contains("main", shown);
        Assert.Contains("goldAmount \"0\"", shown);
        Assert.Contains("grade \"1\"", shown);
        // No text containing Pop_ may appear in the shown UI state.
        Assert.DoesNotContain("Pop_", shown);

        string key = User.GetUserKey();
        // A second Start must leave the user key unchanged.
        Start();
        Assert.Equal(key, User.GetUserKey());
    }
}
