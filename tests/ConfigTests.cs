/*
 * Tests for the config managers that read the game's data tables: decoded field values, lookups by
 * id, and whether ids that one table names exist in the others. Each manager comes from
 * ConfigHelper.GetManager through M. Some tests also drive state held by the managers, such as
 * passed levels and jewel inlays, and UserData is fed JSON to check that its level and experience
 * figures agree with ExpManager.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

// The config managers load the real XML from src/Resources (copied beside the test output).
public class ConfigTests
{
    /// <summary>
    /// M is a short generic helper: any test can fetch any manager by its type.
    /// </summary>
    static T M<T>() where T : ConfigManager, new()
    {
        return ConfigHelper.GetManager<T>();
    }

    [Fact]
    public void CardsDecodeAsWritten()
    {
        CardConfigManager cards = M<CardConfigManager>();
        CardData c = cards.GetData("card003");
        Assert.Equal("火狐", c.name.GetValue());
        Assert.Equal(2, c.atk);
        Assert.Equal(2, c.crystal);
        Assert.Equal(2, c.hp);
        Assert.Equal("3", c.skill);
        Assert.Equal(CardData.CardType.Conjuration, c.cardType);
        Assert.Equal(CardData.Faction.Fire, c.faction);
        Assert.Equal(CardData.Camp.Witch, c.camp);
        Assert.Equal(CardData.Sort.Basic, c.sort);
        // For an Imprint card, the crystal cost is the shared IMPRINT_ATTACK_CRYSTAL constant.
        CardData imprint = cards.GetData("card010");
        Assert.Equal(CardData.CardType.Imprint, imprint.cardType);
        Assert.Equal(CardData.IMPRINT_ATTACK_CRYSTAL, imprint.crystal);
        Assert.Equal(CardData.Camp.Neutral, cards.GetData("card301").camp);
        Assert.Equal(CardData.Camp.Guild, cards.GetData("card101").camp);
        Assert.True(cards.GetCardListBySort(CardData.Sort.Basic).Count >= 10);
        List<string> basic = cards.GetCardListBySort(CardData.Sort.Basic).Select(b => b.id).ToList();
        // The pick runs on a separate task with a 5 s limit, so the test fails instead of hanging
        // if the pick never returns.
        var drop = System.Threading.Tasks.Task.Run(() => cards.GetChestItemId("all", basic));
        Assert.True(drop.Wait(5000));   // a chest that already holds every basic card still drops one of them
        Assert.Contains(drop.Result, basic);
        // An unknown id returns null rather than throwing.
        Assert.Null(cards.GetData("nope"));
    }

    /// <summary>
    /// Levels 1 and 2 must both belong to root 1 and name an existing witch. Their card lists must
    /// have 1 to 10 guild cards, at least one of them an Imprint, and 1 to 5 neutral cards.
    /// </summary>
    [Fact]
    public void MapLevelsHoldTheirCards()
    {
        MapLevelManager levels = M<MapLevelManager>();
        CardConfigManager cards = M<CardConfigManager>();
        foreach (int id in new[] { 1, 2 })
        {
            MapLevel level = levels.GetData(id);
            Assert.Equal(id, level.GetId());
            Assert.Equal(1, level.GetRootId());
            Assert.NotNull(M<WitchManager>().GetData(level.GetGuildId()).GetName());
            Assert.InRange(level.GetCardList().Count, 1, 10);
            Assert.InRange(level.GetNeutralList().Count, 1, 5);
            Assert.Contains(level.GetCardList(), c => cards.GetData(c).cardType == CardData.CardType.Imprint);
            Assert.All(level.GetCardList(), c => Assert.Equal(CardData.Camp.Guild, cards.GetData(c).camp));
            Assert.All(level.GetNeutralList(), c => Assert.Equal(CardData.Camp.Neutral, cards.GetData(c).camp));
        }
        MapLevel first = levels.GetData(1);
        Assert.Equal(new List<string> { "card301", "card302", "card303", "card304", "card305" }, first.GetNeutralList());
        Assert.Equal(3, first.GetHpLimit());
        Assert.Equal(0, levels.GetData(2).GetHpLimit());

        // A fixed seed makes GetDrop pick the same items on every run.
        EngineHost.Seed(1);
        JsonData drop = first.GetDrop();
        Assert.InRange(drop.Count, 1, 2);
        // For an enum, GetHashCode returns its underlying integer, which is how the item type is
        // stored in the JSON.
        Assert.Equal(Item.ItemType.Fragment.GetHashCode(), JsonUtil.ToInt(drop[0], ItemManager.KEY_ITEM_TYPE));
        Assert.Equal(CardData.Sort.Basic, cards.GetData(JsonUtil.ToString(drop[0], ItemManager.KEY_ITEM_ID)).sort);

        levels.InitPassed(JsonMapper.ToObject("[]"));
        Assert.False(levels.IsFirstLevelPassed());
        levels.Pass(2);
        // Only level 1 counts as the first level, so passing level 2 does not change the result.
        Assert.False(levels.IsFirstLevelPassed());
        // InitPassed replaces the passed list, so only [1] makes the first level count as passed.
        levels.InitPassed(JsonMapper.ToObject("[1]"));
        Assert.True(levels.IsFirstLevelPassed());
    }

    [Fact]
    public void SkillsAndBuffsChainToExistingRows()
    {
        SkillManager skills = M<SkillManager>();
        BuffGenManager gens = M<BuffGenManager>();
        BuffManager buffs = M<BuffManager>();
        EffectManager effects = M<EffectManager>();
        Assert.Equal(SkillData.Sort.Crystal, skills.GetData("1").sort);
        Assert.Equal(SkillData.SelectTile.NO, skills.GetData("1").selectTile);
        Assert.Equal(SkillData.Sort.MoreAction, skills.GetData("2").sort);
        Assert.Equal(SkillData.Sort.Attack, skills.GetData("3").sort);
        Assert.Equal(SkillData.SelectTile.YES, skills.GetData("3").selectTile);
        Assert.Equal(2, skills.GetData("3").crystal);
        Assert.Equal(SkillData.SELECT_CRYSTAL, skills.GetData("4").crystalStr);
        Assert.Equal("g_blast_mc", skills.GetData("4").buffGenWitch);

        var usedTypes = new HashSet<BuffData.BuffType>();
        var genIds = new List<string>();
        // Skill ids count up from 1 until the first missing one. An empty string in a buff-gen
        // field means the skill names none there.
        for (int i = 1; skills.GetData(i.ToString()) != null; i++)
        {
            SkillData s = skills.GetData(i.ToString());
            genIds.AddRange(new[] { s.buffGen, s.buffGenWitch, s.buffGenGuild }.Where(g => g != ""));
        }
        genIds.AddRange(M<JewelManager>().GetDataList().Select(j => j.buffGenId));
        // genIds grows while the loop reads it, because each timeUp id is appended, so every chain
        // of follow-on gens is checked as well.
        for (int i = 0; i < genIds.Count; i++)
        {
            BuffGenData gen = gens.GetData(genIds[i]);
            Assert.NotNull(gen);
            usedTypes.Add(buffs.GetData(gen.buff).buffType);
            foreach (string e in new[] { gen.effect, gen.effectActive, gen.effectEffect })
                Assert.True(e == "" || effects.GetData(e) != null, e);
            if (gen.timeUp != "") genIds.Add(gen.timeUp);
        }
        // Across all the gens reached this way, exactly 12 buff types must appear.
        Assert.Equal(12, usedTypes.Count);

        BuffData guard = buffs.GetData("b_guard");
        Assert.Equal(BuffData.BuffType.ModifyDamage, guard.buffType);
        Assert.Equal(BuffData.Opportune.AttackBegin, guard.opportune);
        Assert.Equal(BuffData.Limit.Self, guard.oppLimit);
        Assert.Equal(BuffData.EffectTurn.EnemyTurn, guard.effectTurn);
    }

    /// <summary>
    /// Each gen turns the given parameter into the expected string: g_blast turns "3" into "6", and
    /// g_weaken turns "2" into "-2". An empty parameter stays empty.
    /// </summary>
    [Fact]
    public void BuffGenModifiesParam()
    {
        BuffGenManager gens = M<BuffGenManager>();
        Assert.Equal("6", gens.GetData("g_blast").ModifyParam("3"));
        Assert.Equal("2", gens.GetData("g_blast_mc").ModifyParam("5"));
        Assert.Equal("4", gens.GetData("g_blast_guild").ModifyParam("3"));
        Assert.Equal("-2", gens.GetData("g_weaken").ModifyParam("2"));
        Assert.Equal("", gens.GetData("g_strike").ModifyParam(""));
        Assert.Equal("2", gens.GetData("g_strike").extra);
        BuffGenData stun = gens.GetData("g_stun");
        // A stun's effect count is int.MaxValue, and its duration is 2.
        Assert.Equal(int.MaxValue, stun.effectCount);
        Assert.Equal(2, stun.duration);
        Assert.Equal(BuffGenData.Target.WitchHero, gens.GetData("g_blast_mc").target);
    }

    /// <summary>
    /// Each effect named in the list must exist, and any effect of type NotMove needs a duration
    /// above zero.
    /// </summary>
    [Fact]
    public void EffectsNamedByCodeExist()
    {
        EffectManager effects = M<EffectManager>();
        string[] ids = { "MCFly", "CardSwap", "AttackFly", "Damage", "Heal", "CardShuffle", "CardBigShowHitVortex", "CardFlyFromVortex", "CardBigFall", "CardDeath" };
        foreach (string id in ids)
        {
            EffectData e = effects.GetData(id);
            Assert.NotNull(e);
            Assert.True(e.effectType != EffectData.EffectType.NotMove || e.duration > 0, id);
        }
        EffectData missile = effects.GetData("AttackMissile");
        Assert.Equal(EffectData.EffectType.MissileMove, missile.effectType);
        Assert.Equal(EffectData.EndHit.YES, missile.endHit);
        Assert.Equal("Prefabs/Effects/AttackMissile", missile.path);
        Assert.InRange(missile.speed, 400f, 800f);
        Assert.NotNull(effects.GetData(missile.birthEffectId));
        // The attack effect of every basic card must report IsProgress.
        foreach (CardData c in M<CardConfigManager>().GetCardListBySort(CardData.Sort.Basic))
            Assert.True(effects.GetData(c.atkEffect).IsProgress(), c.id);
    }

    [Fact]
    public void ExpLevelsAndUserData()
    {
        ExpManager exp = M<ExpManager>();
        // An experience of 0 is level 1, 150 is level 2, and anything past the top is capped at
        // level 5.
        Assert.Equal(1, exp.GetDataByExp(0).level);
        Assert.Equal(2, exp.GetDataByExp(150).level);
        Assert.Equal(5, exp.GetDataByExp(99999).level);
        Assert.Equal(300, exp.GetData(2).expEnd);

        UserData user = new UserData();
        user.Init(JsonMapper.ToObject("{\"id\":7,\"witch_id\":\"witch1\",\"coin\":50,\"diamond\":3,\"exp\":150,\"physical\":\"20\"}"));
        Assert.Equal(7, user.id);
        Assert.Equal("witch1", user.witchId);
        Assert.Equal(50, user.coin);
        Assert.Equal(3, user.diamond);
        Assert.Equal(2, user.level);
        // The values are consistent with level 2 running from 100 to 300 experience: 150 - 100 =
        // 50, out of 300 - 100 = 200, which gives 0.25.
        Assert.Equal("50/200", user.expStr);
        Assert.Equal(0.25f, user.expPercent);
        Assert.Equal(1f, M<BasicManager>().GetFactor(BasicManager.BasicType.CardHp));
        Assert.Equal(10f, M<BasicManager>().GetFactor(BasicManager.BasicType.ImprintAtk));
    }

    [Fact]
    public void JewelsInlayAndShop()
    {
        JewelManager jewels = M<JewelManager>();
        Assert.Equal(new[] { JewelData.Sort.Earth, JewelData.Sort.Water }, jewels.GetData("j2").sortArr);
        Assert.Equal(5, jewels.GetDataList().Count);
        // The inlay is keyed both by its slot (sort and position) and by item id, and removing it
        // clears both lookups.
        jewels.AddInlay(77, JewelData.Sort.Fire, 2, false);
        Assert.Equal("Fire_2", jewels.GetInlayDataByPos(JewelData.Sort.Fire, 2).GetPosKey());
        Assert.Single(jewels.GetInlayListByItemId(77));
        jewels.RemoveInlay(JewelData.Sort.Fire, 2, false);
        Assert.Null(jewels.GetInlayDataByPos(JewelData.Sort.Fire, 2));
        Assert.Empty(jewels.GetInlayListByItemId(77));

        ShopManager shop = M<ShopManager>();
        Assert.Equal(2, shop.GetCoinList().Count);
        Assert.Equal("100", shop.GetCoinList()[0].GetNum());
        Assert.Equal(2, shop.GetDiamondList().Count);
        Assert.Equal(new[] { "coin1", "coin5", "diamond1", "diamond5" }, shop.GetJewelList().Select(s => s.extra));
        Assert.True(jewels.HasFree(shop.GetJewelList()[2]));
        // Opening the fourth jewel shop entry's chest yields 5 items in its JSON.
        Assert.Equal(5, jewels.GetChestItemIdJson(shop.GetJewelList()[3]).Count);
    }

    [Fact]
    public void ConversationChainsAndWords()
    {
        ConversationManager talks = M<ConversationManager>();
        ConversationData root = talks.GetData(ConversationData.Opportune.Tutorial, "1");
        // GetList follows the chain that starts at the root conversation, in order.
        Assert.Equal(new[] { "t101", "t102", "t103" }, talks.GetList(root.id).Select(c => c.id));
        Assert.Equal(ConversationData.Effect.Shake, talks.GetData("t102").leftEffect);
        Assert.Equal("艾琳", root.GetRightName());
        Assert.Equal("", root.GetLeftName());
        Assert.Equal(1, talks.GetData(ConversationData.Opportune.Tutorial, "2").noMask);
        Assert.Equal("旁白", talks.GetData("t202").GetRightName());
        Assert.NotNull(talks.GetData(ConversationData.Opportune.MapLevelWin, "1"));

        Assert.Equal("确定", Language.GetStr("Public", "ok"));
        Assert.Equal("密印", Language.GetStr("Card", "type" + CardData.CardType.Imprint.GetHashCode()));
        // A missing key comes back as the section and key in brackets, not as null.
        Assert.Equal("[Nope:missing]", Language.GetStr("Nope", "missing"));
    }
}
