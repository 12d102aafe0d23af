using System;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

// The end of a battle in the host's scene (Host/Scene.txt), logged in against the game-server stand-in: the win
// conversation, the result panel, the win request's rewards counted up in the chest, the level-up, the level passed,
// back to the main UI; the loss; a second battle after the first.
public class BattleOverTests : IClassFixture<GameServerProcess>, IDisposable
{
    readonly string data;
    readonly GameController game;

    public BattleOverTests(GameServerProcess server)
    {
        data = server.Fresh();
        // the host's scene with --skip-tutorial --ignore-shuffle
        game = Host.LoadScene();
        game.GetComponent<GameConfig>().m_SkipTutorial = true;
        game.GetComponent<GameConfig>().m_IgnoreShuffle = true;
        GameServerProcess.StepUntil(() => game.state == GameController.State.MainUI);
    }

    public void Dispose()
    {
        GameServerProcess.Clear(data);
    }

    static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

    // starts level 1 from the map and ends it on the given side's win, as the last blow does; the result panel shown
    BattleController Battle(Player.Side winner)
    {
        game.mainUI.navTab.navTabIndex = (int)MainNavTab.TabName.Battle;
        game.mainUI.mapPanel.StartLevel(1);
        BattleController battle = game.GetBattleController();
        long last = battle.battleId;
        GameServerProcess.StepUntil(() => game.state == GameController.State.Battle && battle.battleId != last);
        battle.BattleOver(winner);
        EngineHost.Step(12);
        if (winner == Player.Side.Self) Find<ConversationPanel>().Skip();
        GameServerProcess.StepUntil(() => Find<BattleResultPanel>() != null && Find<BattleResultPanel>().IsShown());
        return battle;
    }

    // taps the result panel, then the chest until it closes; the level-up panels met on the way are closed
    static string Collect(GameController game)
    {
        string shown = "";
        Find<BattleResultPanel>().Close();
        for (int i = 0; i < 100 && game.state != GameController.State.MainUI; i++)
        {
            GameServerProcess.StepUntil(() => true);
            EngineHost.Step(12);
            LevelUpPanel levelUp = Find<LevelUpPanel>();
            if (levelUp != null && levelUp.IsShown())
            {
                shown += levelUp.titleTxt.text + "\n";
                levelUp.Close();
            }
            else if (Find<ChestOpenPanel>() != null)
            {
                shown += Find<ChestOpenPanel>().itemNameTxt.text + " " + Find<ChestOpenPanel>().itemProgressTxt.text + "\n";
                Find<ChestOpenPanel>().OnClick();
            }
        }
        return shown;
    }

    [Fact]
    public void WinAddsCoinExpAndFragmentsLevelsUpPassesTheLevelAndReturnsToTheMainUI()
    {
        MapLevelManager levels = ConfigHelper.GetManager<MapLevelManager>();
        Assert.False(levels.IsFirstLevelPassed());
        int coin = Session.myUserData.coin;
        string shown = null;
        string log = GameServerProcess.Log(() =>
        {
            Battle(Player.Side.Self);
            shown = Collect(game);
        });
        Assert.Contains("a=win", log);
        Assert.Equal(GameController.State.MainUI, game.state);
        Assert.True(game.mainUI.gameObject.activeSelf);
        Assert.Null(Find<BattleResultPanel>());
        Assert.Null(Find<ChestOpenPanel>());
        // the server's answer (coin +100, exp +100) counted up in the chest: level 1 to 2 at exp 100
        Assert.Equal(coin + 100, Session.myUserData.coin);
        Assert.Equal(100, Session.myUserData.exp);
        Assert.Equal(2, Session.myUserData.level);
        Assert.Equal("0/200", Session.myUserData.expStr);
        Assert.Contains(Language.GetStr("Public", "levelUp").Replace("%OLD%", "1").Replace("%NEW%", "2"), shown);
        JsonData items = JsonMapper.ToObject(log.Split('\n').Last(l => l.Contains("\"exp\":100")).Substring("URLRequest reply ".Length))["d"]["items"];
        Assert.True(items.Count > 0);
        string fragment = items[0]["item_id"].ToString();
        Assert.Equal((int)items[0]["num"], Session.itemManager.GetItem(Item.ItemType.Fragment, fragment).num);
        Assert.Contains(ConfigHelper.GetManager<CardConfigManager>().GetData(fragment).name.GetValue(), shown);
        Assert.True(levels.IsFirstLevelPassed());
    }

    [Fact]
    public void LossSendsLoseAndReturnsToTheMainUIWithNothingGained_ThenASecondBattleStartsAfresh()
    {
        int coin = Session.myUserData.coin, items = Session.itemManager.GetItemList(Item.ItemType.Fragment).Sum(i => i.num);
        BattleController battle = null;
        string log = GameServerProcess.Log(() =>
        {
            battle = Battle(Player.Side.Enemy);
            Assert.Equal("", Collect(game));
        });
        Assert.Contains("a=lose", log);
        Assert.DoesNotContain("a=win", log);
        Assert.Equal(GameController.State.MainUI, game.state);
        Assert.Equal(coin, Session.myUserData.coin);
        Assert.Equal(0, Session.myUserData.exp);
        Assert.Equal(items, Session.itemManager.GetItemList(Item.ItemType.Fragment).Sum(i => i.num));
        Assert.False(ConfigHelper.GetManager<MapLevelManager>().IsFirstLevelPassed());
        // the next battle: a new battle id, the board dealt again, the last battle's loser cleared
        long first = battle.battleId;
        game.mainUI.mapPanel.StartLevel(1);
        GameServerProcess.StepUntil(() => game.state == GameController.State.Battle && battle.battleId != first);
        Assert.Equal(Player.Side.Neutral, battle.winSide);
        Assert.Equal(10, battle.GetPlayer(Player.Side.Self).cardList.Count);
        Assert.Equal(ConfigHelper.GetManager<MapLevelManager>().GetData(1).GetNeutralList().Count, battle.neutralCards.Count);
        Assert.Equal(battle.allCards.Count, battle.allCards.Distinct().Count());
    }

    [Fact]
    public void LoginsPassedLevelsDecideIsFirstLevelPassed()
    {
        MapLevelManager levels = ConfigHelper.GetManager<MapLevelManager>();
        levels.InitPassed(JsonMapper.ToObject("[2]"));
        Assert.False(levels.IsFirstLevelPassed());
        levels.Pass(1);
        Assert.True(levels.IsFirstLevelPassed());
        levels.InitPassed(JsonMapper.ToObject("[]"));
        Assert.False(levels.IsFirstLevelPassed());
    }
}
