using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Conversations in the ConversationPanel, and the first-time tutorial walking its handlers through a real battle.
public class TutorialTests : IClassFixture<GameServerProcess>, IDisposable
{
    readonly string data;

    public TutorialTests(GameServerProcess server)
    {
        data = server.Fresh();
    }

    public void Dispose()
    {
        GameServerProcess.Clear(data);
    }

    [Fact]
    public void ConversationTypesEachTalkGoesOnByClicksAndCallsBackAtTheEnd()
    {
        EngineHost.AddToScene("MainCanvas: MainCanvas, RectTransform");
        int calls = 0;
        ConversationManager.CheckOpportune(ConversationData.Opportune.MapLevelWin, "2", () => calls++);
        Assert.Equal(1, calls);   // no talk for that level: straight on
        // Tutorial talk "1" opens the panel, and its callback has not run yet.
        ConversationManager.CheckOpportune(ConversationData.Opportune.Tutorial, "1", () => calls++);
        ConversationPanel panel = ConversationPanel.currentPanel;
        Assert.Equal("艾琳", panel.rightNameTxt.text);
        Assert.Equal(ConversationChar.State.In, panel.leftChar.state);
        Assert.NotNull(panel.leftChar.GetComponentInChildren<WitchChar>());
        // Six frames in, the first line is only partly shown; the click below completes it instead
        // of moving on.
        EngineHost.Step(6);
        Assert.Equal("这里", panel.contentTxt.text);
        panel.OnClick();
        Assert.Equal("这里就是黑猫公会的地盘吗？", panel.contentTxt.text);
        // A click on a finished line moves to the next talker, whose text starts empty.
        panel.OnClick();
        Assert.Equal("莉莉丝", panel.leftNameTxt.text);
        Assert.Equal(ConversationChar.State.Shake, panel.leftChar.state);
        Assert.Equal("", panel.contentTxt.text);
        EngineHost.Step(100);
        // The callback runs only on the click that closes the last line, and then the panel is
        // deactivated.
        panel.OnClick();
        panel.OnClick();
        Assert.Equal(1, calls);
        panel.OnClick();
        Assert.Equal(2, calls);
        Assert.False(panel.gameObject.activeSelf);
        // The end callback opens the same talk again, and its own callback counts once more.
        ConversationManager.CheckOpportune(ConversationData.Opportune.Tutorial, "1", () => ConversationManager.CheckOpportune(ConversationData.Opportune.Tutorial, "1", () => calls++));
        // Six clicks are enough to end the first talk.
        for (int i = 0; i < 6; i++) panel.OnClick();
        Assert.True(panel.gameObject.activeSelf);   // the talk that the end of the first one starts
        // Six more clicks end the reopened talk; calls reaches 3.
        for (int i = 0; i < 6; i++) panel.OnClick();
        Assert.Equal(3, calls);
    }

    [Fact]
    public void NewPlayersTutorialWalksEveryStateAndLeavesTheBattleGoingOn()
    {
        GameController game = Host.LoadScene();
        // Waits until the splash login reaches the main UI.
        GameServerProcess.StepUntil(() => game.state == GameController.State.MainUI);
        TutorialManager tutorial = game.GetComponent<TutorialManager>();
        BattleController battle = game.GetBattleController();
        game.mainUI.mapPanel.StartLevel(1);

        // clicks through each talk and tip; the tips' fingers make the flips and open the card's info
        List<TutorialManager.State> seen = new List<TutorialManager.State>();
        GameServerProcess.Log(() =>
        {
            // Runs until GuildHit is recorded, or 3000 frames.
            for (int i = 0; i < 3000 && (seen.Count == 0 || seen.Last() != TutorialManager.State.GuildHit); i++)
            {
                // Adds a state only when it differs from the last one, so each run of one state is
                // recorded once.
                if (seen.Count == 0 || seen.Last() != tutorial.state) seen.Add(tutorial.state);
                ConversationPanel talk = UnityEngine.Object.FindObjectOfType<ConversationPanel>();
                TutorialTip tip = UnityEngine.Object.FindObjectOfType<TutorialTip>();
                if (talk != null) talk.Skip();
                else if (tip != null && tip.transform.parent != null) tip.OnFingerClick();
                EngineHost.Step(1);
                // The real sleep gives web requests time to complete between frames.
                System.Threading.Thread.Sleep(1);
            }
        });
        // Every TutorialManager.State value must be seen, once each, in declaration order.
        Assert.Equal(Enum.GetValues(typeof(TutorialManager.State)), seen.ToArray());
        Assert.True(BattleCardInfoPanel.currentPanel.gameObject.activeSelf);
        // The pause button stays hidden while the tutorial runs.
        Assert.False(BattleCanvas.GetInstance().pauseBtn.gameObject.activeSelf);

        // the guild is hit when one of its imprints dies: the last tip, and the tutorial is gone
        Card imprint = battle.GetPlayer(Player.Side.Enemy).cardList.First(c => c.IsImprint());
        // Setting hp to 0 and stepping 100 frames lets the imprint die and the guild hit follow.
        GameServerProcess.Log(() => { imprint.hp = 0; EngineHost.Step(100); });
        TutorialTip last = UnityEngine.Object.FindObjectOfType<TutorialTip>();
        Assert.Equal("消灭公会的密印卡，公会的生命就会减少，降到0你就赢了！", last.contentTxt.text);
        last.OnClick();
        EngineHost.Step(1);
        Assert.Null(game.GetComponent<TutorialManager>());
        Assert.True(BattleCanvas.GetInstance().pauseBtn.gameObject.activeSelf);
        Assert.Equal(GameController.State.Battle, game.state);
    }
}
