using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Skills, buffs and jewel buffs in a battle built as the game builds it: the battle canvas of Host/Scene.txt, the
// InitBattle messages through MessageManager, SetTurn; skills cast through the Skill message, the real config.
// Board (index = row * 5 + col): 0-9 the player's cards, with skills 1, 2, 3, 4, 5, 6, 7, 8, -, -; 10-19 the guild's
// (skill 1 at 10, 3 at 12); 20-24 neutral and face down. The guild's turns pass at once (no AP).
public class BuffTests : IDisposable
{
    readonly BattleController bc;
    readonly BuffManager buffs = ConfigHelper.GetManager<BuffManager>();
    readonly Player self, enemy;

    public BuffTests()
    {
        EngineHost.Reset();
        EngineHost.Seed(1);
        TestScene.BattleCanvas();
        bc = new BattleController();
        bc.Reset();
        MessageManager msg = bc.GetMessageManager();
        msg.SendPlayerMessage("witch1", Enumerable.Range(0, 10).ToArray(), new[] { "card001", "card005", "card003", "card006", "card009", "card011", "card012", "card007", "card008", "card010" }, Player.Side.Self);
        msg.SendPlayerMessage("guild1", Enumerable.Range(10, 10).ToArray(), new[] { "card101", "card102", "card103", "card104", "card105", "card106", "card107", "card108", "card102", "card104" }, Player.Side.Enemy);
        msg.SendNeutralCardMessage(Enumerable.Range(20, 5).ToArray(), new[] { "card301", "card302", "card303", "card304", "card305" });
        for (int i = 0; i < 3; i++) bc.FixedUpdate();
        foreach (Card c in bc.allCards.Where(c => c.side != Player.Side.Neutral)) c.SetPositive(true);
        self = bc.GetPlayer(Player.Side.Self);
        enemy = bc.GetPlayer(Player.Side.Enemy);
        enemy.maxAp = 0;
        bc.SetTurn(Player.Side.Self);
        Run(100);
        self.crystalOrigin = 20;
        self.ap = 10;
    }

    public void Dispose()
    {
        bc.Reset();
        self.hero.Clear();
        enemy.hero.Clear();
        EngineHost.Reset();
    }

    void Run(int frames)
    {
        for (int i = 0; i < frames; i++) { bc.FixedUpdate(); bc.Update(); EngineHost.Step(1); }
    }

    Card At(int index) { return bc.GetGridMap().GetTileByIndex(index).card; }

    void Cast(Card caster, Card target, int x = 0)
    {
        if (caster.skill.NeedSelectCrystal()) caster.skill.crystal = x;
        bc.selectedCard = caster;
        bc.GetMessageManager().SendSkillMessage(caster.skill, target != null ? target.tile : null, bc.GetSkillAvailableTiles(caster.skill));
        Run(150);
    }

    void Jewels(params string[] ids)
    {
        buffs.CreateJewelBuff(ids.Select(ConfigHelper.GetManager<JewelManager>().GetData).ToList(), self.hero, bc);
    }

    [Fact]
    public void CrystalAndActionSkillsGiveMCExtraMCAndAP()
    {
        Cast(At(0), At(0));                                 // skill 1, cost 1: GetMC 2, and for the witch GetExtraMC 1
        Assert.Equal(21, self.crystalOrigin);
        Assert.Equal(1, self.crystalExtra);
        Assert.Equal(9, self.ap);
        Cast(At(1), At(1));                                 // skill 2, cost 2: ModifyAP +1 pays the action back
        Assert.Equal(20, self.crystal);
        Assert.Equal("9", self.hero.apTxt.text);
        Assert.Empty(At(0).GetBuffList());                  // each buff took effect once and ended
    }

    [Fact]
    public void StrikeDamagesOneTargetAndWeakenLowersTheAtkOfEveryOpposingCard()
    {
        Assert.Equal(Enumerable.Range(10, 10), bc.GetSkillAvailableTiles(At(2).skill).Select(t => t.row * 5 + t.col));
        Cast(At(2), At(11));                                // Damage 2 on a 2/3
        Assert.Equal(1, At(11).hp);
        Cast(At(5), null, 1);                               // X = 1, p_modify x-1: ModifyProperty atk -1 on all ten
        Assert.Equal(new[] { 0, 1, 1, 2, 0, 1, 0, 0, 1, 2 }, Enumerable.Range(10, 10).Select(i => At(i).atk));
        Assert.Equal(20 - 2 - 1, self.crystal);
    }

    [Fact]
    public void BlastModifiesTheChosenXByEachOfItsGens()
    {
        At(13).hp = At(13).maxHp = 9;
        Cast(At(3), At(13), 3);                             // witch: g_blast x2 → 6 damage, g_blast_mc d2 → 1 MC back
        Assert.Equal(3, At(13).hp);
        Assert.Equal(20 - 3 + 1, self.crystalOrigin);

        Card mage = At(12);                                 // a guild card given skill 4
        mage.skill = ConfigHelper.GetManager<SkillManager>().CreateSkill(mage, "4");
        bc.SetTurn(Player.Side.Enemy);
        enemy.crystalOrigin = 5;
        enemy.ap = 1;
        At(8).hp = At(8).maxHp = 9;
        Cast(mage, At(8), 2);                               // guild: g_blast x2 → 4 and g_blast_guild +1 → 3; no MC back
        Assert.Equal(2, At(8).hp);
        Assert.Equal(5 - 2, enemy.crystalOrigin);
    }

    [Fact]
    public void RevealFlipsAFaceDownCardAndItsEndChainBlessesIt()
    {
        Assert.Equal(Enumerable.Range(20, 5), bc.GetSkillAvailableTiles(At(7).skill).Select(t => t.row * 5 + t.col));
        Card boar = At(21);                                 // neutral 2/3, face down
        Cast(At(7), boar);                                  // FlipCard current; its end gen g_bless: ModifyProperty 1|1
        Assert.True(boar.IsPositive());
        Assert.Contains(boar, self.cardList);
        Assert.Equal(3, boar.atk);
        Assert.Equal(4, boar.hp);
        Assert.Equal(20 - 1 + 1, self.crystalOrigin);       // cost 1, the flip's MC
    }

    [Fact]
    public void StunAndDoomCountDownOnTheOwnersTurnsThenDoomTimesUpIntoDestroy()
    {
        Card doomed = At(10), stunned = At(13);
        Cast(At(6), doomed);                                // b_doom: type None, 2 turns, timeup g_destroy
        Cast(At(4), stunned);                               // Disaction at once, 2 turns
        Assert.False(stunned.atkEnabled || stunned.moveEnabled || stunned.skillEnabled);
        Assert.Equal(2, doomed.hp);
        bc.SwitchTurn();                                    // the end of the player's turn counts no guild buff
        Assert.Equal(2, stunned.GetBuffList()[0].duration);
        Run(300);
        Assert.Equal(Player.Side.Self, bc.GetActionPlayer().side);
        Assert.Equal(1, stunned.GetBuffList()[0].duration);
        Assert.Equal(1, doomed.GetBuffList()[0].duration);
        Assert.False(stunned.actionEnabled);
        bc.SwitchTurn();
        Run(300);
        Assert.True(stunned.actionEnabled);
        Assert.Empty(stunned.GetBuffList());
        Assert.True(doomed.IsDead());
        Assert.Null(bc.GetGridMap().GetTileByIndex(10).card);
    }

    [Fact]
    public void ThriftJewelLowersTheSkillCostOnTheCardsUntilItEnds()
    {
        Jewels("j3");                                       // ModifyMCSpend -1 on the player's hero
        Assert.Equal(1, At(2).skill.crystal);
        Assert.Equal("-1", At(2).crystalModifyText.text);
        Assert.Equal(2, At(12).skill.crystal);              // the guild's cards keep their cost
        buffs.RemoveBuff(self.hero);
        Assert.Equal(2, At(2).skill.crystal);
        Assert.Equal("", At(2).crystalModifyText.text);
    }

    [Fact]
    public void JewelBuffsTakeEffectAtTheOwnersTurnBeginWithTheirSummedRate()
    {
        Jewels("j1", "j1", "j4", "j4", "j4", "j4", "j5", "j5");  // heal, insight, extra MC: rates 1000, 1200, 1200
        Assert.Equal(new[] { 1000, 1200, 1200 }, self.hero.GetBuffList().Select(b => b.rate));
        self.hero.GetBuffList()[1].extra = "3";             // insight flips as many cards as its value (2 in the data)
        self.hero.hp = 2;
        bc.SetTurn(Player.Side.Enemy);
        buffs.EffectBuff(BuffData.Opportune.TurnBegin, bc);     // MyTurn buffs: not on the guild's turn
        Assert.Equal(2, self.hero.hp);
        Run(300);                                           // the guild passes; the player's turn begins
        Assert.Equal(Player.Side.Self, bc.GetActionPlayer().side);
        Assert.Equal(3, self.hero.hp);                      // Heal 1
        Assert.Equal(2, bc.GetGridMap().GetReverseCardTileList().Count);   // FlipCard other: three
        Assert.Equal(1, self.crystalExtra);                 // GetExtraMC 1
        buffs.EffectBuff(BuffData.Opportune.ActionEnd, bc); // not their opportune
        Assert.Equal(3, self.hero.hp);
    }

    [Fact]
    public void GuardJewelSetsTheDamageOfAnAttackOnThePlayersSideOnItsTurnOnly()
    {
        Jewels("j2", "j2", "j2");                           // ModifyDamage to 1 on AttackBegin, rate 1200
        DamageActionData mine = new DamageActionData { damageOrigin = 4 };
        self.actionData = mine;
        buffs.EffectBuff(BuffData.Opportune.AttackBegin, bc, At(13));  // the player's turn: EnemyTurn does not match
        Assert.Equal(4, mine.damage);

        enemy.maxAp = 1;
        bc.SetTurn(Player.Side.Enemy);
        DamageActionData other = new DamageActionData { damageOrigin = 4 };
        enemy.actionData = other;
        buffs.EffectBuff(BuffData.Opportune.AttackBegin, bc, At(20));  // a target of another side: Self limit fails
        Assert.Equal(4, other.damage);
        bc.GetMessageManager().SendAttackMessage(At(13), At(8));       // a 3 atk guild card hits a 4/5
        Run(200);
        Assert.Equal(4, At(8).hp);
    }
}
