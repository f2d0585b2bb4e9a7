/*
 * Tests the market window: buying with items, ads and money, analytics events, placing bought
 * buildings and animals, the skin colour menu and the no-money window. Items live at
 * Tabs/<tab>/<name> because MarketContainer names each copy after its row; Item reads the
 * MarketItem there.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MarketTests
{
    const string Tabs = "GameGUI/MarketWindow/Tabs/";

    static MarketItem Item(string path) => Play.Get<MarketItem>(Tabs + path);

    /// <summary>
    /// A fixed save folder lets the second game load the first one's purchases. AnalyticsManager
    /// writes through Debug.Log, and the test expects those lines on Console.Out. Selecting Brick
    /// must close the market and leave one Brick bot at (0, 1, 2).
    /// </summary>
    [Fact]
    public void BuyAnAnimalAndEarnAnItemByAnAd()
    {
        string save = Path.Combine(Path.GetTempPath(), "market-" + Guid.NewGuid().ToString("N"));
        Play.NewGame(save);
        GameController.Instance.LootTheItem(ItemType.Stone, 2, true);
        var log = new StringWriter();
        var console = Console.Out;
        Console.SetOut(log);
        Play.Do("click GameGUI/PlayingPanel/Market", "click " + Tabs + "Buildings/Workbench/Reward/Watch",
            "send GameGUI/MarketWindow/NoMoney AfterAds", "click " + Tabs + "Animals/Brick/Select");
        Console.SetOut(console);
        Assert.Contains("Analytics event: Reward Shop Earned", log.ToString());
        Assert.Contains("Analytics event: Buy Item = Brick", log.ToString());
        Assert.False(GameController.Instance.marketWindow.activeSelf);
        var bot = GameController.Instance.saver.botList.Single();
        Assert.Equal(ItemType.Brick, bot.botType);
        Assert.Equal(new Vector3(0, 1, 2), bot.transform.position);

        // After reload, the earned Workbench reward must still be selectable.
        Play.NewGame(save);
        Play.Do("click GameGUI/PlayingPanel/Market");
        Assert.True(Item("Buildings/Workbench").select.activeSelf);
        Assert.NotNull(GameObject.Find(Tabs + "Skins/SkinBlue"));
    }

    /// <summary>
    /// Without rewards, an item shows its price, or for Workbench its reward button. With reward1
    /// set to 0 before Start, every item must offer select.
    /// </summary>
    [Fact]
    public void InitIsFreePricedOrForReward()
    {
        Play.NewGame();
        Play.Do("click GameGUI/PlayingPanel/Market");
        var wall = Item("Buildings/WoodWall");
        Assert.True(wall.price.activeSelf);
        Assert.False(wall.select.activeSelf || wall.reward.activeSelf);
        var bench = Item("Buildings/Workbench");
        Assert.True(bench.reward.activeSelf);
        Assert.False(bench.select.activeSelf || bench.price.activeSelf);

        Play.Menu();
        PlayerPrefs.SetInt("reward1", 0);
        Play.Do("wait 0.1", "click Menu/Start", "wait 0.1", "click GameGUI/PlayingPanel/Market");
        Assert.All(UnityEngine.Object.FindObjectsOfType<MarketItem>(), m => Assert.True(m.select.activeSelf));
        // If Unicorn doesn't parse as an ItemType, CreateMarketItem takes value 0 and tab 3; the
        // test expects no Unicorn under Fish.
        Play.Get<MarketContainer>("GameGUI").CreateMarketItem(new FieldMarket { name = "Unicorn", itemName = "Unicorn" });
        Play.Do("wait 0.1");
        Assert.Null(GameObject.Find(Tabs + "Fish/Unicorn"));
    }

    /// <summary>
    /// Price text reads held / needed, so 3 wood against 4 keeps select off. DebugBuy adds 4 wood,
    /// making 3 + 4 = 7, so the text reads 7 / 4 and select replaces price.
    /// </summary>
    [Fact]
    public void UpdateUIOffersSelectOnceAffordable()
    {
        Play.NewGame();
        GameController.Instance.LootTheItem(ItemType.Wood, 3, true);
        GameController.Instance.LootTheItem(ItemType.Leaf, 2, true);
        Play.Do("click GameGUI/PlayingPanel/Market");
        var wall = Item("Buildings/WoodWall");
        Assert.Equal("3 / 4", wall.priceText.text);
        Assert.False(wall.select.activeSelf);
        Assert.Equal("0 / 3", Item("Buildings/Campfire").priceText.text);
        Assert.Equal("Stone", Item("Buildings/Campfire").priceImage.sprite.name);
        Assert.True(Item("Skins/SkinRed").select.activeSelf);
        Play.Do("click " + Tabs + "Buildings/WoodWall/DebugBuy");
        Assert.Equal(7, InventoryBackpack.Instance.GetItemCount(ItemType.Wood));
        Assert.Equal("7 / 4", wall.priceText.text);
        Assert.True(wall.select.activeSelf);
        Assert.False(wall.price.activeSelf);
    }

    /// <summary>
    /// Selecting a skin opens the colours menu on that item. Selecting a building places it at (0,
    /// 1, 3), takes it from the bag and closes the market.
    /// </summary>
    [Fact]
    public void SelectPlacesABuildingOrOpensTheColours()
    {
        Play.NewGame();
        GameController.Instance.LootTheItem(ItemType.Leaf, 2, true);
        Play.Do("click GameGUI/PlayingPanel/Market", "click " + Tabs + "Skins/SkinRed/Select");
        var colours = Play.Get<DropDownMenu>("GameGUI/MarketWindow/Colors");
        Assert.True(colours.panel.activeSelf);
        Assert.Equal("Red skin", colours.title.text);
        Assert.Same(Item("Skins/SkinRed"), colours.current);

        Play.Do("send GameController LootTheItem WoodWall 1 true", "click " + Tabs + "Buildings/WoodWall/DebugBuy",
            "click " + Tabs + "Buildings/WoodWall/Select");
        Assert.Equal(new Vector3(0, 1, 3), GameObject.Find("WoodWall(Clone)").transform.position);
        Assert.False(InventoryBackpack.Instance.HaveItem(ItemType.WoodWall));
        Assert.False(GameController.Instance.marketWindow.activeSelf);
    }

    /// <summary>
    /// After the ad, the window must pay its 50 and close; closing the second window by hand pays
    /// nothing, so scores stay at 50.
    /// </summary>
    [Fact]
    public void NoMoneyWindowPaysMoneyAndCloses()
    {
        Play.NewGame();
        Play.Do("click GameGUI/PlayingPanel/Market", "send GameGUI/MarketWindow/NoMoney OpenWindow 50");
        var window = NoMoneyWindow.Instance;
        Assert.True(window.panel.activeSelf);
        Play.Do("send GameGUI/MarketWindow/NoMoney AfterWatchADS");
        Assert.Equal(50, GameController.Instance.playerData.scores);
        Assert.False(window.panel.activeSelf);
        Play.Do("send GameGUI/MarketWindow/NoMoney OpenWindow 5", "click GameGUI/MarketWindow/NoMoney/Panel/Close");
        Assert.False(window.panel.activeSelf);
        Assert.Equal(50, GameController.Instance.playerData.scores);
    }
}
