/*
 * Each test resets the engine host, seeds it with 3 and builds the battle canvas, and Dispose
 * resets the host again, so every test starts on a fresh engine. The first test plays level 1 with
 * the AI on both sides for four turns, keeping the log's "Deal msg" lines and a text snapshot of
 * the board. It then has ReplayManager deal the same battle again on the same controller, and
 * checks that the dealt lines and the board come out identical. The second test feeds messages
 * straight into ReplayManager.Record and drains them with FetchMessage to check which messages it
 * keeps and in what order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// The replay of a battle: ReplayManager keeps the battle's messages in order and deals them again; the battle canvas
// of Host/Scene.txt.
public class ReplayTests : IDisposable
{
    /// <summary>
    /// Reads the controller's private state so the test can see when it waits for input; if the
    /// field were renamed, GetField would return null and GetValue would throw.
    /// </summary>
    static readonly FieldInfo stateField = typeof(BattleController).GetField("m_State", BindingFlags.NonPublic | BindingFlags.Instance);

    public ReplayTests()
    {
        EngineHost.Reset();
        EngineHost.Seed(3);
        // Both tests read "Deal msg" lines from the captured console output, so the game's logging
        // has to be on.
        Debuger.EnableLog = true;
        TestScene.BattleCanvas();
    }

    public void Dispose()
    {
        EngineHost.Reset();
    }

    static void Run(BattleController bc, int frames)
    {
        // One frame runs FixedUpdate before Update, as the engine orders them, and then advances
        // the host by a single frame.
        for (int i = 0; i < frames; i++) { bc.FixedUpdate(); bc.Update(); EngineHost.Step(1); }
    }

    // each tile's card (id, side, face up, hp) and the heroes' hp
    static string Board(BattleController bc)
    {
        // Builds one token per tile for the 25 tiles, indices 0 to 24, then self/enemy hero hp; an
        // empty tile or a card without cardInfo gives "-". For example: "card001:Self:True:3 - …
        // heroes 20/18".
        return string.Join(" ", Enumerable.Range(0, 25).Select(i => bc.GetGridMap().GetTileByIndex(i).card).Select(c => c == null || c.cardInfo == null ? "-"
            : c.cardInfo.cardData.id + ":" + c.side + ":" + c.IsPositive() + ":" + c.hp)) + " heroes " + bc.GetPlayer(Player.Side.Self).hero.hp + "/" + bc.GetPlayer(Player.Side.Enemy).hero.hp;
    }

    [Fact]
    public void ARecordedBattleReplaysTheSameMessagesToTheSameBoard()
    {
        // level 1 played by the AI on both sides for a few turns
        BattleController bc = new BattleController();
        bc.Reset();
        TestScene.DealLevelOne(bc);
        // start is declared before its lambda so the lambda can remove itself; StartBattle then
        // runs once, and a later BattleReadyEvent does not start the battle again.
        UnityEngine.Events.UnityAction start = null;
        start = () => { bc.BattleReadyEvent.RemoveListener(start); bc.StartBattle(); };
        bc.BattleReadyEvent.AddListener(start);
        List<string> dealt = new List<string>();
        string log = GameServerProcess.Log(() =>
        {
            // Stops once the Self player has begun its fourth turn, or after 5000 frames; "?? 0"
            // covers the frames before the players exist.
            for (int i = 0; i < 5000 && (bc.GetPlayer(Player.Side.Self)?.turnCount ?? 0) < 4; i++)
            {
                Run(bc, 1);
                // Each time the controller waits for the local player, the state is switched to
                // AI, so both sides play themselves.
                if ((BattleController.State)stateField.GetValue(bc) == BattleController.State.Input) bc.SetState(BattleController.State.AI);
            }
        });
        // Neutral means nobody has won, so both the record and the board are taken mid-battle.
        Assert.Equal(Player.Side.Neutral, bc.winSide);
        string board = Board(bc);
        // Only the dealt-message lines are compared; the rest of the log is not expected to
        // repeat.
        string[] played = log.Split('\n').Where(l => l.StartsWith("Deal msg")).ToArray();
        Assert.Contains(played, l => l.StartsWith("Deal msg[Flip]"));
        Assert.True(played.Length > 6);

        string replayed = GameServerProcess.Log(() =>
        {
            // The replay runs on the same controller that holds the recorded messages, and it runs
            // until isReplaying drops or 5000 frames pass.
            bc.GetReplayManager().StartReplay(bc);
            for (int i = 0; i < 5000 && bc.GetReplayManager().isReplaying; i++) Run(bc, 1);
        });
        // Shows the replay ended on its own rather than at the frame cap.
        Assert.False(bc.GetReplayManager().isReplaying);
        Assert.Equal(played, replayed.Split('\n').Where(l => l.StartsWith("Deal msg")).ToArray());
        Assert.Equal(board, Board(bc));
    }

    /// <summary>
    /// A message with an empty SFSObject payload; only its command and time matter to ReplayManager
    /// here.
    /// </summary>
    static Message Msg(Command cmd, float time)
    {
        return new Message(cmd, new SFSObject()) { time = time };
    }

    [Fact]
    public void RecordKeepsTheLastBattlesMessagesInOrderAndFetchEndsWithNull()
    {
        ReplayManager replay = new ReplayManager();
        replay.Record(Msg(Command.InitBattle, 0));
        replay.Record(Msg(Command.Flip, 1));
        // a new battle's first message starts a new record
        Message init = Msg(Command.InitBattle, 5), init2 = Msg(Command.InitBattle, 5), flip = Msg(Command.Flip, 6), move = Msg(Command.Move, 7);
        foreach (Message m in new[] { init, init2, flip, move }) replay.Record(m);
        replay.isReplaying = true;
        replay.Record(Msg(Command.Attack, 8));   // what a replay deals is not recorded again
        List<Message> fetched = new List<Message>();
        // Drains the record until FetchMessage answers null.
        for (Message m; (m = replay.FetchMessage()) != null;) fetched.Add(m);
        Assert.Equal(new[] { init, init2, flip, move }, fetched);
        // Fetching past the last message also ends the replay.
        Assert.False(replay.isReplaying);
        Assert.Null(replay.FetchMessage());
    }
}
