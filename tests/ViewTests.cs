/*
 * Each test takes a fresh data folder, loads the host scene with the tutorial skipped, and steps
 * until the splash login reaches the main UI. The shared GameServerProcess answers every request.
 * Tests open a view through nav-tab indices, click its item renderers, and wait for the server's
 * answer to change coin or items. Row casts a list renderer, Alert reads the shown alert's text
 * and confirms it, and Num gives an item count or 0. PlayerPrefs are reloaded where a test checks
 * what the next login would see.
 */
using System;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

// The main UI's views (bag, jewels, fragments, jewel shop, coin and diamond panels) in the host's scene (Host/Scene.txt),
// logged in through the splash against the game-server stand-in; and the selected deck kept between logins.
public class ViewTests : IClassFixture<GameServerProcess>, IDisposable
{
    readonly string data;
    readonly MainUI mainUI;

    public ViewTests(GameServerProcess server)
    {
        data = server.Fresh();
        GameController game = Host.LoadScene();
        game.GetComponent<GameConfig>().m_SkipTutorial = true;
        mainUI = game.mainUI;
        GameServerProcess.StepUntil(() => game.state == GameController.State.MainUI);
    }

    public void Dispose()
    {
        GameServerProcess.Clear(data);
    }

    /// <summary>
    /// Casts renderer i of the list to the expected renderer type.
    /// </summary>
    static T Row<T>(ListView list, int i) where T : ItemRenderer { return (T)list.GetItemRendererList()[i]; }

    static string Alert()
    {
        AlertPanel alert = UnityEngine.Object.FindObjectOfType<AlertPanel>();
        string text = alert != null ? alert.contentText.text : null;
        if (alert != null) Assert.Single(alert.transform.Find("Panel/BtnContainer").GetComponentsInChildren<UnityEngine.UI.Button>());  // OK, on the yes button
        // Confirms the alert and steps a frame so it can close; returns null when no alert is
        // shown.
        if (alert != null) alert.OnClick((int)AlertPanel.OK);
        EngineHost.Step(1);
        return text;
    }

    /// <summary>
    /// An item the player lacks counts as 0.
    /// </summary>
    static int Num(Item.ItemType type, string id) { Item item = Session.itemManager.GetItem(type, id); return item != null ? item.num : 0; }

    [Fact]
    public void JewelViewInlaysTakesOffAndSellsAndTheInlaysAreKept()
    {
        mainUI.navTab.navTabIndex = (int)MainNavTab.TabName.Bag;
        // Two frames let the switched tab build its view.
        EngineHost.Step(2);
        JewelView view = UnityEngine.Object.FindObjectOfType<JewelView>();
        JewelManager jewels = ConfigHelper.GetManager<JewelManager>();
        // Renderer p in the inlay list for that jewel sort.
        JewelInlayItemRenderer Slot(JewelData.Sort sort, int p) => Row<JewelInlayItemRenderer>(view.inlayListViews[(int)sort], p);

        Slot(JewelData.Sort.Fire, 0).OnClick();      // the selected j1 is an Earth jewel only
        Assert.Null(jewels.GetInlayDataByPos(JewelData.Sort.Fire, 0));
        Slot(JewelData.Sort.Earth, 0).OnClick();
        Assert.Equal("j1", (Slot(JewelData.Sort.Earth, 0).data as Item).itemId);
        Slot(JewelData.Sort.Earth, 1).OnClick();     // no free j1 left
        Assert.Null(jewels.GetInlayDataByPos(JewelData.Sort.Earth, 1));
        Slot(JewelData.Sort.Earth, 0).OnClick();     // taken off
        Assert.Null(Slot(JewelData.Sort.Earth, 0).data);
        // Inlays j1 again, so the reload below has an inlay to find.
        Slot(JewelData.Sort.Earth, 0).OnClick();

        Row<JewelItemRenderer>(view.listView, 1).OnClick();
        Assert.Equal("j2", view.jewelInfo.item.itemId);
        Assert.Equal("20", view.jewelInfo.sellPrice.text);
        view.OnSellClick();
        // Waits for the server's answer to change the coin; 1000 + the 20 sell price = 1020.
        GameServerProcess.StepUntil(() => Session.myUserData.coin != 1000);
        Assert.Equal(1020, Session.myUserData.coin);
        Assert.Equal(0, Num(Item.ItemType.Jewel, "j2"));
        Assert.Single(view.listView.GetItemRendererList());

        // Reloads prefs from disk so the inlay is read from what was saved.
        PlayerPrefs.Reload();
        jewels.InitInlay();                          // as the next login does
        Assert.Equal("j1", Session.itemManager.GetItem(jewels.GetInlayDataByPos(JewelData.Sort.Earth, 0).itemId).itemId);
    }

    [Fact]
    public void FragmentViewComposesACardOnlyFromEnoughFragmentsAndCoin()
    {
        mainUI.navTab.navTabIndex = (int)MainNavTab.TabName.Bag;
        EngineHost.Step(2);
        // Bag tab 1 holds the fragments.
        UnityEngine.Object.FindObjectOfType<BagPanel>().navTab.navTabIndex = 1;
        EngineHost.Step(2);
        FragmentView view = UnityEngine.Object.FindObjectOfType<FragmentView>();

        // Row 1 is card002, which lacks enough fragments; the alert comes from the game's own
        // text.
        Row<FragmentItemRenderer>(view.listView, 1).OnClick();
        Assert.Equal("card002", view.infoView.GetItem().itemId);
        view.infoView.OnComposeClick();
        Assert.Equal(Language.GetStr("FragmentPanel", "notEnough"), Alert());
        Row<FragmentItemRenderer>(view.listView, 0).OnClick();
        Session.myUserData.coin = 50;
        // Row 0 (card001) has its 10 fragments, but with 50 coin the compose is refused, and the
        // fragments stay.
        view.infoView.OnComposeClick();
        Assert.Equal("not enough coins", Alert());
        Assert.Equal(10, Num(Item.ItemType.Fragment, "card001"));

        Session.myUserData.coin = 1000;
        view.infoView.OnComposeClick();
        // The compose costs 100 coin: 1000 → 900. All 10 fragments are used, and one card001 is
        // added.
        GameServerProcess.StepUntil(() => Session.myUserData.coin != 1000);
        Assert.Equal(900, Session.myUserData.coin);
        Assert.Equal(0, Num(Item.ItemType.Fragment, "card001"));
        Assert.Equal(1, Num(Item.ItemType.Card, "card001"));
        Assert.Equal(2, view.listView.GetItemRendererList().Count);
    }

    [Fact]
    public void JewelShopBuysAChestForCoinOrFreeOnceADayAndRefusesWithoutTheMoney()
    {
        mainUI.navTab.navTabIndex = (int)MainNavTab.TabName.Shop;
        EngineHost.Step(2);
        BuyJewelView view = UnityEngine.Object.FindObjectOfType<BuyJewelView>();
        // Sums the player's jewel counts across all jewel items.
        int Jewels() => Session.itemManager.GetItemList(Item.ItemType.Jewel).Sum(i => i.num);

        Row<BuyJewelItemRenderer>(view.listView, 0).OnClick();     // coin1, 100 coin
        GameServerProcess.StepUntil(() => Jewels() == 3);
        Assert.Equal(900, Session.myUserData.coin);
        // Twelve frames let the chest panel open.
        EngineHost.Step(12);
        ChestOpenPanel chest = UnityEngine.Object.FindObjectOfType<ChestOpenPanel>();
        // The first word of the shown name must be one of the player's jewels.
        Assert.Contains(chest.itemNameTxt.text.Split(' ')[0], Session.itemManager.GetItemList(Item.ItemType.Jewel).Select(i => i.GetName()));
        chest.Close();
        EngineHost.Step(12);

        Session.myUserData.diamond = 0;
        Assert.Equal(Language.GetStr("Public", "free"), Row<BuyJewelItemRenderer>(view.listView, 2).prictTxt.text);
        Row<BuyJewelItemRenderer>(view.listView, 2).OnClick();     // diamond1, free today
        GameServerProcess.StepUntil(() => Jewels() == 4);
        // The diamond count comes from the server's answer, replacing the local 0.
        Assert.Equal(50, Session.myUserData.diamond);
        Assert.True(ConfigHelper.GetManager<JewelManager>().GetNextFreeTime() > 0);
        Session.myUserData.diamond = 0;
        Row<BuyJewelItemRenderer>(view.listView, 2).OnClick();
        // The free chest has been used today, and with 0 diamonds the alert shows before any
        // request.
        Assert.Equal(Language.GetStr("Public", "noDiamond"), Alert());

        Session.myUserData.coin = 50;
        Row<BuyJewelItemRenderer>(view.listView, 0).OnClick();
        Assert.Equal(Language.GetStr("Public", "noCoin"), Alert());

        Session.myUserData.diamond = 100;                          // the server knows 50: it refuses diamond5 (90)
        Row<BuyJewelItemRenderer>(view.listView, 3).OnClick();
        // Waits until no chest panel is open, then expects the refusal in the log and no new
        // jewel.
        string log = GameServerProcess.Log(() => GameServerProcess.StepUntil(() => UnityEngine.Object.FindObjectsOfType<ChestOpenPanel>().Length == 0));
        Assert.Contains("Error code : 3", log);
        Assert.Equal(4, Jewels());
    }

    [Fact]
    public void CoinAndDiamondPanelsBuyNothingYet()
    {
        BuyCoinPanel.Create();
        EngineHost.Step(12);
        // The first coin pack shows a price of 10.
        Assert.Equal("10", Row<BuyCoinItemRenderer>(UnityEngine.Object.FindObjectOfType<BuyCoinPanel>().listView, 0).prictTxt.text);
        Row<BuyCoinItemRenderer>(UnityEngine.Object.FindObjectOfType<BuyCoinPanel>().listView, 1).OnClick();
        Assert.Equal(Language.GetStr("Public", "noFunction"), Alert());
        BuyDiamondPanel.Create();
        EngineHost.Step(12);
        Row<BuyDiamondItemRenderer>(UnityEngine.Object.FindObjectOfType<BuyDiamondPanel>().listView, 0).OnClick();
        Assert.Equal(Language.GetStr("Public", "noFunction"), Alert());
        // Neither panel spent any coin.
        Assert.Equal(1000, Session.myUserData.coin);
    }

    [Fact]
    public void SwappedCardIsSavedAndInTheNextLoginsDeck()
    {
        CardItem[] deck = Session.itemManager.GetSelectedCards();
        // The starting deck has no empty slot.
        Assert.DoesNotContain(null, deck);
        CardItem spare = Session.itemManager.GetCardLibList().First(c => !deck.Contains(c));
        Session.itemManager.SwapSelectedCard(spare.data.id, 0);
        // GetSelectedCards hands back the live array, so the swap shows up in deck[0].
        Assert.Same(spare, deck[0]);

        PlayerPrefs.Reload();
        // Init with an empty item list reads the selected deck from the reloaded prefs.
        Session.itemManager.Init(JsonMapper.ToObject("[]"));     // as the next login does
        Assert.Equal(spare.data.id, Session.itemManager.GetSelectedCards()[0].data.id);
        // After the swap, the deck still holds ten distinct cards.
        Assert.Equal(10, Session.itemManager.GetSelectedCards().Select(c => c.data.id).Distinct().Count());
    }
}
