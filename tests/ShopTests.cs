/*
 * Checks the gold shop and the card shop. It covers what each product row shows, buying cards with
 * gold, the ad-funded card, and the gold shop opening when gold runs short. Cards is the path of
 * the card shop's list, so row indexes append to it. A row that has been bought switches to its
 * disabled button and stays that way when the shop is reopened.
 */
using Xunit;

public class ShopTests : Scene
{
    const string Cards = "Popup_ShopCard/contentsParent/";

    [Fact]
    public void CardShopListsEachProductAndDoesNotOpenOverTheGoldShop()
    {
        // The card shop does not open while the gold shop is open; it opens only after that is
        // closed.
        Start(Save(1000));
        Run("UIPopupManager OpenPopup_Shop");
        Run("UIPopupManager OpenPopup_ShopCard");
        Assert.False(Active("Popup_ShopCard"));

        Run("UIPopupManager ClosePopup");
        Run("UIPopupManager OpenPopup_ShopCard");
        // Row 0 sells 3 Archer cards for 100 gold. Row 2 is the ad row, so it shows the ads button
        // instead of buy.
        Assert.Equal("Archer", Text(Cards + "0/character/characterName"));
        Assert.Equal("Archer cards", Text(Cards + "0/ItemName"));
        Assert.Equal("x3", Text(Cards + "0/itemAmount"));
        Assert.Equal("100", Text(Cards + "0/buttonBuy/buyPrice"));
        Assert.Equal("Knight cards", Text(Cards + "1/ItemName"));
        Assert.True(Active(Cards + "2/buttonEnableAds"));
        Assert.False(Active(Cards + "2/buttonBuy"));
    }

    [Fact]
    public void BuyCardSpendsGoldAddsCardsAndStaysBoughtWhileTooLittleGoldOpensTheGoldShop()
    {
        // With 150 gold, row 1 spends nothing and opens the gold shop instead.
        Start(Save(150));
        Run("UIPopupManager OpenPopup_ShopCard");
        Run(Cards + "1 OnBuyCard");
        Assert.Equal(150, User.GetGold());
        Assert.True(Active("Popup_Shop"));
        Run("UIPopupManager ClosePopup");

        // Row 0 costs 100 gold (150→50) and gives 3 cards, and the ad in row 2 gives 2 more, so
        // character 1 ends with 5.
        Run(Cards + "0 OnBuyCard");
        Run(Cards + "2 OnOpenAdsCard");
        Assert.Equal(50, User.GetGold());
        Assert.Equal(5, User.GetCharacterInfo(1).amount);
        Run("wait 0.6");
        Assert.Equal("5/2", Text(Cards + "0/character/amount"));
        Assert.True(Active(Cards + "0/buttonDisable"));

        Run("UIPopupManager ClosePopup");
        // A chest adds 4 more cards to character 1. Reopening the shop shows 9 and row 0 still
        // disabled.
        Run("UIPopupManager OpenPopup_ChestOpen {\"list\":[{\"ItemType\":0,\"Item\":1,\"Amount\":4,\"goods\":\"Goods_Card\"}]}");
        Run("UIPopupManager ClosePopup true");
        Run("UIPopupManager OpenPopup_ShopCard");
        Assert.Equal("9/2", Text(Cards + "0/character/amount"));
        Assert.True(Active(Cards + "0/buttonDisable"));
        Assert.False(Active(Cards + "0/buttonBuy"));
    }

    [Fact]
    public void AdsCardGivesCardsAfterTheAdAndNothingWhenSkipped()
    {
        Start(Save(0));
        Run("UIPopupManager OpenPopup_ShopCard");
        // A video result of 0 gives no cards, keeps the ads button and hides the loading overlay.
        // A result of 1 gives 2 cards and disables the row.
        MonoBehaviourSingleton<AdManager>.instance.videoResult = 0;
        Run(Cards + "2 OnOpenAdsCard");
        Run("wait 0.6");
        Assert.Equal(0, User.GetCharacterInfo(1).amount);
        Assert.True(Active(Cards + "2/buttonEnableAds"));
        Assert.False(Active("Pop_Loading"));

        MonoBehaviourSingleton<AdManager>.instance.videoResult = 1;
        Run(Cards + "2 OnOpenAdsCard");
        Run("wait 0.6");
        Assert.Equal(2, User.GetCharacterInfo(1).amount);
        Assert.True(Active(Cards + "2/buttonDisable"));
    }

    [Fact]
    public void GoldShopShowsEachProduct()
    {
        Start(Save(0));
        Run("UIPopupManager OpenPopup_Shop");
        // Row 1 of the gold shop is a sack of 5500 gold with a 500 bonus at 4.99, and the list has
        // three rows.
        Assert.Equal("Sack of gold", Text("Popup_Shop/contentsParent/1/name"));
        Assert.Equal("5500", Text("Popup_Shop/contentsParent/1/amount"));
        Assert.Equal("+500", Text("Popup_Shop/contentsParent/1/bonus"));
        Assert.Equal("4.99", Text("Popup_Shop/contentsParent/1/price"));
        Assert.Equal(3, Host.Find("Popup_Shop/contentsParent").transform.childCount);
    }
}
