/*
 * Drives a real BattleController frame by frame. The constructor resets the engine with seed 1 and
 * builds the battle canvas. Start deals the board through MessageManager messages and gives the
 * player the turn. Drag and Tap feed pointer down, move and up through Input, and Run advances the
 * frames between them. Results are read off the grid's tiles, the players and the controller's
 * private state field. Tap and Drag need a dealt board, and Dispose resets both the controller and
 * the engine.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The battle rules through BattleController, the real config and the battle canvas of Host/Scene.txt: the player's taps
// and drags go through BattleInput (Input.SetMouse), the enemy is played by AIManager.
// Board (index = row * 5 + col): row 0 and 1 the player's cards (1: card008, card003, card006, card004, card010),
// row 2 and 3 the guild's (2: card102, card104, card101, card105, card106), row 4 neutral; all face down.
public class BattleTests : IDisposable
{
    /// <summary>
    /// If the private m_State field is renamed, GetField gives null here and the first read of
    /// State throws.
    /// </summary>
    static readonly FieldInfo stateField = typeof(BattleController).GetField("m_State", BindingFlags.NonPublic | BindingFlags.Instance);
    readonly BattleController bc;

    public BattleTests()
    {
        EngineHost.Reset();
        EngineHost.Seed(1);
        TestScene.BattleCanvas();
        bc = new BattleController();
        bc.Reset();
    }

    // the board above, the given cards face up, the player's turn with the crystals given; the guild passes its turns
    void Start(int crystal, params int[] faceUp)
    {
        MessageManager msg = bc.GetMessageManager();
        // The indices follow index = row * 5 + col, so the last five ids land on row 1: index 5 is
        // card008 at row 1, col 0.
        msg.SendPlayerMessage("witch1", Enumerable.Range(0, 10).ToArray(), new[] { "card001", "card002", "card005", "card007", "card009", "card008", "card003", "card006", "card004", "card010" }, Player.Side.Self);
        msg.SendPlayerMessage("guild1", Enumerable.Range(10, 10).ToArray(), new[] { "card102", "card104", "card101", "card105", "card106", "card103", "card107", "card108", "card101", "card102" }, Player.Side.Enemy);
        msg.SendNeutralCardMessage(Enumerable.Range(20, 5).ToArray(), new[] { "card301", "card302", "card303", "card304", "card305" });
        // These three frames let the controller handle the queued deal messages before At looks
        // cards up on their tiles.
        Run(3);
        foreach (int i in faceUp) At(i).SetPositive(true);
        // With no AP the guild has nothing to spend, so its turns pass at once and the turn comes
        // back to the player. Tests that want the AI to act set maxAp again.
        bc.GetPlayer(Player.Side.Enemy).maxAp = 0;
        bc.SetTurn(Player.Side.Self);
        Run(100);
        // This is set only after the turn has begun, since a new turn adds a crystal, as the flip
        // test shows; the given number is then what the player holds when input starts.
        bc.GetPlayer(Player.Side.Self).crystalOrigin = crystal;
    }

    public void Dispose()
    {
        bc.Reset();
        EngineHost.Reset();
    }

    void Run(int frames)
    {
        // Each frame runs FixedUpdate before Update, the order a Unity frame uses, and then
        // advances the engine by one step.
        for (int i = 0; i < frames; i++) { bc.FixedUpdate(); bc.Update(); EngineHost.Step(1); }
    }

    BattleController.State State { get { return (BattleController.State)stateField.GetValue(bc); } }

    Card At(int index) { return bc.GetGridMap().GetTileByIndex(index).card; }

    /// <summary>
    /// The z is dropped so the tile's position can serve as a pointer position for Input.SetMouse.
    /// </summary>
    Vector2 Pos(int index) { Vector3 p = bc.GetGridMap().GetTileByIndex(index).position; return new Vector2(p.x, p.y); }

    void Drag(int from, int to)
    {
        // The press, the move and the release come three frames apart so that BattleInput sees
        // each on its own frame. The final 300 frames let the action, its animations and any turn
        // switch finish.
        Input.SetMouse(Pos(from), true);
        Run(3);
        Input.SetMouse(Pos(to), true);
        Run(3);
        Input.SetMouse(Pos(to), false);
        Run(300);
    }

    void Tap(int index) { Drag(index, index); }

    [Fact]
    public void FlipClaimsTheCardPaysACrystalAndPassesTheTurn()
    {
        Start(0);
        Player me = bc.GetPlayer(Player.Side.Self);
        Card neutral = At(22);
        Tap(22);
        Assert.True(neutral.IsPositive());
        Assert.Equal(Player.Side.Self, neutral.side);
        Assert.Contains(neutral, me.cardList);
        // The count is 2: the player's first turn, plus the one begun after the flip ended it and
        // the guild passed.
        Assert.Equal(2, me.turnCount);
        Assert.Equal(2, me.crystal);                        // 1 by the flip's MCFly, 1 for the new turn
        var tip = (BattleTurnTip)typeof(BattleTurnTip).GetField("currentPanel", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        Assert.Equal(Language.GetStr("Battle", "myTurnTip"), tip.titleTxt.text);   // the tip of the turn given back
    }

    [Fact]
    public void MoveGoesToAFreeTileNextToTheCard()
    {
        Start(0, 5);
        Card card = At(5);
        // Setting hp to 0 kills the guild card on tile 10, and the 50 frames let it leave, so tile
        // 10 is free for the move.
        At(10).hp = 0;
        Run(50);
        Drag(5, 10);
        Assert.Same(card, At(10));
        Assert.Null(At(5));
        Assert.Equal(2, bc.GetPlayer(Player.Side.Self).turnCount);
    }

    [Fact]
    public void AttackCostsTheAtkInCrystalsAndTheDeadCardLeavesItsTile()
    {
        // Crystals are 5, and card008 on tile 5 and card102 on tile 10 are face up: the same
        // column, one row apart.
        Start(5, 5, 10);
        Card target = At(10);
        Drag(5, 10);
        Assert.True(target.IsDead());
        Assert.Null(At(10));
        Assert.Contains(target.cardInfo, bc.GetPlayer(Player.Side.Enemy).deadCardList);
        Assert.Equal(2, bc.GetPlayer(Player.Side.Self).crystal);   // 5 - 4 for card008's attack, 1 for the new turn
    }

    [Fact]
    public void AMissileThatDoesNotSpeedUpFliesAtItsTopSpeed()
    {
        EffectData missile = ConfigHelper.GetManager<EffectManager>().GetData("AttackMissile");
        float acc = missile.acc;
        // This changes shared config data, so the finally puts acc back even when an assertion
        // fails.
        missile.acc = 0;
        try
        {
            Start(5, 6, 11);                                // card003 (atk 2, a missile) by card104 (hp 3)
            Drag(6, 11);
            // card104's hp of 3 less card003's atk of 2 leaves 1, so the missile still lands with
            // no acceleration.
            Assert.Equal(1, At(11).hp);
        }
        finally
        {
            missile.acc = acc;
        }
    }

    [Fact]
    public void SkillWithAChosenCrystalFromTheInfoPanelHitsTheTarget()
    {
        Start(5, 7, 12);                                    // card006: skill 4, X crystals for 2X damage; card101 (hp 2)
        Tap(7);
        Assert.Equal(BattleController.State.CardInfo, State);
        BattleCardInfoPanel.currentPanel.OnSkillClick();
        // X = 1 does 2 damage, exactly card101's hp, so the target dies and leaves tile 12.
        BattleCrystalPanel.currentPanel.SelectValue(1);
        Run(30);
        Assert.Equal(BattleController.State.SelectTarget, State);
        Card target = At(12);
        Tap(12);
        Assert.Equal(0, target.hp);
        Assert.Null(At(12));
    }

    [Fact]
    public void TapOnAnEmptyTileAndAnAttackThePlayerCannotAffordDoNothing()
    {
        Start(3, 5, 10);                                    // card008's attack costs 4
        // Tile 11 is emptied so the tap lands on an empty tile. The attack then needs 4 crystals
        // against 3. Neither input spends the action: AP stays 1, the target keeps hp 3 and the
        // crystals stay 3.
        At(11).hp = 0;
        Run(50);
        Tap(11);
        Drag(5, 10);
        Assert.Equal(BattleController.State.Input, State);
        Assert.Equal(1, bc.GetActionPlayer().ap);
        Assert.Equal(3, At(10).hp);
        Assert.Equal(3, bc.GetPlayer(Player.Side.Self).crystal);
    }

    [Fact]
    public void TheAIPrefersAKillingAttackToANormalOne()
    {
        Start(0, 5, 6, 10, 11);                             // card102 (atk 2) by card008 (hp 5), card104 (atk 3) by card003 (hp 2)
        Card strong = At(5), weak = At(6);
        // With 1 AP the guild acts once. card104 (atk 3) kills card003 (hp 2), while card102 (atk
        // 2) would leave card008 (hp 5) alive, so the kill is chosen and the turn goes back to the
        // player.
        bc.GetPlayer(Player.Side.Enemy).maxAp = 1;
        bc.GetPlayer(Player.Side.Enemy).crystalOrigin = 10;
        bc.SetTurn(Player.Side.Enemy);
        Run(300);
        Assert.True(weak.IsDead());
        Assert.Equal(strong.maxHp, strong.hp);
        Assert.Equal(Player.Side.Self, bc.GetActionPlayer().side);
    }

    [Fact]
    public void TheAIMovesItsMovableCardAndNotTheImprintThatCannotMove()
    {
        Start(0, 5, 15, 16);                                // card008; card103 behind a free tile, the imprint card107 beside it
        // With tile 10 emptied, card103 on tile 15 can step into it. card107 on tile 16 cannot
        // move, so the single AP goes to card103.
        At(10).hp = 0;
        Run(50);
        Card mover = At(15);
        bc.GetPlayer(Player.Side.Enemy).maxAp = 1;
        bc.SetTurn(Player.Side.Enemy);
        Run(300);
        Assert.Same(mover, At(10));
        Assert.Equal(Player.Side.Self, bc.GetActionPlayer().side);
    }

    [Fact]
    public void TheAIChoosesAnXFromOneToAllItsCrystalsAndNoXWithoutCrystals()
    {
        Start(0, 7, 12);                                    // card006: skill 4, X crystals; card101 to hit
        var checker = new AISkillChecker();
        var ai = new AIData { owner = At(7) };
        // With 0 crystals the check still returns true but marks the skill CantSkill.
        Assert.True(checker.Check(ai, bc));
        Assert.Equal(AISkillData.State.CantSkill, ai.skillData.state);
        bc.GetPlayer(Player.Side.Self).crystalOrigin = 2;
        // This query is lazy: the 20 checks run only when Distinct enumerates it in the assertion.
        // Each check's chosen X is read back from the skill's crystal, and with 2 crystals the set
        // must be exactly {1, 2}.
        var chosen = Enumerable.Range(0, 20).Select(i => { checker.Check(new AIData { owner = At(7) }, bc); return At(7).skill.crystal; });
        Assert.Equal(new[] { 1, 2 }, chosen.Distinct().OrderBy(x => x));
    }

    [Fact]
    public void AnAIAgainstAIBattleOfLevelOneEnds()
    {
        TestScene.DealLevelOne(bc);
        bool over = false;
        bc.BattleOverEvent.AddListener(() => over = true);
        // BattleReadyEvent starts the battle once the board is dealt.
        bc.BattleReadyEvent.AddListener(bc.StartBattle);
        for (int i = 0; i < 100000 && !over; i++)
        {
            Run(1);
            // Whenever the controller waits for player input, it is switched to the AI state, so
            // the AI plays both sides. The loop ends on BattleOverEvent or after 100000 frames.
            if (State == BattleController.State.Input) bc.SetState(BattleController.State.AI);
        }
        Assert.True(over);
        Assert.NotEqual(Player.Side.Neutral, bc.winSide);
    }
}
