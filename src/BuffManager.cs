/*
 * Holds a battle's live buffs: it builds them from gen data, indexes them by trigger moment,
 * tracks those with a turn duration, and sends each trigger to a per-type handler.
 * CreateBuffByGenId attaches and registers a buff, calls BuffAwake and may fire it at once.
 * EffectBuff runs the handler checks and removes a buff that has used up its effect count, and
 * ReduceDuration counts turns down and expires buffs. RemoveBuff undoes registration and passes
 * the controller from SetBattleController to BuffDead, so that controller must be set before any
 * removal.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BuffManager : ConfigManager
{
    /// <summary>
    /// Buffs grouped by their data's opportune, so a trigger only visits buffs listening for it.
    /// </summary>
    private Dictionary<BuffData.Opportune, List<Buff>> oppDict = new Dictionary<BuffData.Opportune, List<Buff>>();
    /// <summary>
    /// One handler per buff type, made on first use and shared by all buffs of that type.
    /// </summary>
    private Dictionary<BuffData.BuffType, BuffHandler> handlerDict = new Dictionary<BuffData.BuffType, BuffHandler>();
    /// <summary>
    /// Buffs with a positive duration, which ReduceDuration counts down.
    /// </summary>
    private List<Buff> reduceList = new List<Buff>();
    private BattleController battleController;
    private BuffGenManager buffGenManager;

    /// <summary>
    /// Reused snapshot buffers: loops iterate a copy because effects and removals change the live
    /// lists mid-loop. Each returned list is overwritten the next time its buffer is filled.
    /// </summary>
    private List<Buff> cloneEffectList = new List<Buff>();
    private List<Buff> cloneRemoveList = new List<Buff>();

    public BuffManager()
    {
        InitByXML<BuffData>("XML/Config/All/buff_config");
        buffGenManager = ConfigHelper.GetManager<BuffGenManager>();
    }

    List<Buff> CloneEffectBuffList(List<Buff> list)
    {
        cloneEffectList.Clear();
        cloneEffectList.AddRange(list);
        return cloneEffectList;
    }

    List<Buff> CloneRemoveBuffList(List<Buff> list)
    {
        cloneRemoveList.Clear();
        cloneRemoveList.AddRange(list);
        return cloneRemoveList;
    }

    /// <summary>
    /// Returns null when the id is unknown or the stored entry is not BuffData.
    /// </summary>
    public BuffData GetData(string id)
    {
        ConfigData configData = null;
        if (dataDict.TryGetValue(id, out configData))
        {
            return configData as BuffData;
        }
        return null;
    }

    /// <summary>
    /// The handler class is found by name through Type.GetType and built with its parameterless
    /// constructor, so BuffType Damage gives BuffDamageHandler. If no type is found, null comes
    /// back and nothing is cached, so the lookup repeats next time.
    /// </summary>
    BuffHandler GetBuffHandler(Buff buff)
    {
        BuffHandler handler = null;
        BuffData.BuffType buffType = buff.data.buffType;
        handlerDict.TryGetValue(buffType, out handler);
        if (handler == null)
        {
            string handlerString = "Buff" + buffType.ToString() + "Handler";
            Debuger.Log("Create buff hander : " + handlerString);
            Type type = Type.GetType(handlerString);
            if (type != null)
            {
                handler = Activator.CreateInstance(type) as BuffHandler;
                handlerDict.Add(buffType, handler);
            }
        }

        return handler;
    }

    public void SetBattleController(BattleController battleController)
    {
        this.battleController = battleController;
    }

    /// <summary>
    /// The common buff gen is always tried, plus the witch gen for a Self-side owner or the guild
    /// gen for an Enemy-side owner; empty gen ids create nothing.
    /// </summary>
    public void CreateSkillBuff(Skill skill, Card target, BattleController battleController)
    {
        string param = skill.GetParam();
        SkillData skillData = skill.GetData();
        CreateBuffByGenId(skillData.buffGen, param, skill.owner, target, battleController);

        if (skill.owner.side == Player.Side.Self)
        {
            CreateBuffByGenId(skillData.buffGenWitch, param, skill.owner, target, battleController);
        }
        else if (skill.owner.side == Player.Side.Enemy)
        {
            CreateBuffByGenId(skillData.buffGenGuild, param, skill.owner, target, battleController);
        }
    }

    /// <summary>
    /// Jewels with the same buff gen id merge into one buff whose rate is their sum: rates 100 and
    /// 150 give one buff with rate 250. The target is both caster and owner.
    /// </summary>
    public void CreateJewelBuff(List<JewelData> list, Card target, BattleController battleController)
    {
        List<BuffJewelData> jewelList = new List<BuffJewelData>();
        Dictionary<string, BuffJewelData> cache = new Dictionary<string, BuffJewelData>();
        for (int i = 0; i < list.Count; i++)
        {
            JewelData jewelData = list[i];
            BuffJewelData jewelBuffData = null;
            if (!cache.TryGetValue(jewelData.buffGenId, out jewelBuffData))
            {
                jewelBuffData = new BuffJewelData();
                jewelBuffData.genId = jewelData.buffGenId;
                jewelBuffData.rate = jewelData.buffRate;
                cache.Add(jewelData.buffGenId, jewelBuffData);
                jewelList.Add(jewelBuffData);
            }
            else {
                jewelBuffData.rate += jewelData.buffRate;
            }
        }

        for (int i = 0; i < jewelList.Count; i++)
        {
            BuffJewelData jewelBuffData = jewelList[i];
            Buff buff = CreateBuffByGenId(jewelBuffData.genId, null, target, target, battleController);
            if (buff != null)
            {
                buff.rate = jewelBuffData.rate;
            }
        }
    }

    /// <summary>
    /// The buff is attached and indexed before BuffAwake, so handlers can see it. A CreateComplete
    /// buff fires last, after OnActive, through the full check path. Returns null only for an empty
    /// gen id.
    /// </summary>
    Buff CreateBuffByGenId(string buffGenId, string param, Card caster, Card target, BattleController battleController)
    {
        if (StringUtil.Empty(buffGenId))
        {
            return null;
        }
        BuffGenData buffGenData = buffGenManager.GetData(buffGenId);
        Buff buff = new Buff(buffGenData);

        buff.caster = caster;
        buff.owner = target;
        buff.param = buffGenData.ModifyParam(param);
        buff.extra = buffGenData.extra;
        buff.maxEffectCount = buffGenData.effectCount;
        buff.duration = buffGenData.duration;
        buff.interval = buffGenData.interval;
        // Storing the owner player's current turn count keeps ReduceDuration from counting down in
        // the turn the buff was made.
        buff.turnCount = battleController.GetPlayer(target.side).turnCount;

        buff.owner.AddBuff(buff);
        AddBuff(buff);
        GetBuffHandler(buff).BuffAwake(buff, battleController);
        if (buff.duration > 0)
        {
            reduceList.Add(buff);
        }
        buff.OnActive();

        if (buff.data.opportune == BuffData.Opportune.CreateComplete)
        {
            EffectBuff(buff, battleController, target);
        }

        return buff;
    }

    public void CreateBuffByBuff(string buffGenId, Buff buff, BattleController battleController)
    {
        Card caster = buff.caster;
        Card target = buff.owner;
        CreateBuffByGenId(buffGenId, string.Empty, caster, target, battleController);
    }

    /// <summary>
    /// Each opportune's list is created on first use.
    /// </summary>
    void AddBuff(Buff buff)
    {
        BuffData.Opportune opp = buff.data.opportune;
        List<Buff> buffList = null;
        if (!oppDict.TryGetValue(opp, out buffList))
        {
            buffList = new List<Buff>();
            oppDict.Add(opp, buffList);
        }
        buffList.Add(buff);
    }

    /// <summary>
    /// Iterates a copy because each removal takes the buff out of the card's own list.
    /// </summary>
    public void RemoveBuff(Card card)
    {
        List<Buff> buffList = CloneRemoveBuffList(card.GetBuffList());
        for (int i = 0; i < buffList.Count; i++)
        {
            RemoveBuff(buffList[i]);
        }
    }

    /// <summary>
    /// Undoes every registration made by CreateBuffByGenId. BuffDead runs after owner.RemoveBuff,
    /// so a handler that rescans the owner's buffs no longer finds this one.
    /// </summary>
    void RemoveBuff(Buff buff)
    {
        BuffData.Opportune opp = buff.data.opportune;
        List<Buff> buffList = null;
        if (oppDict.TryGetValue(opp, out buffList))
        {
            buffList.Remove(buff);
        }
        reduceList.Remove(buff);
        buff.owner.RemoveBuff(buff);
        BuffHandler handler = GetBuffHandler(buff);
        handler.BuffDead(buff, battleController);
        buff.OnRemove();
    }

    /// <summary>
    /// Fires every buff listening for this opportune, passing the optional target to each handler
    /// check.
    /// </summary>
    public void EffectBuff(BuffData.Opportune opp, BattleController battleController, Card target = null)
    {
        List<Buff> buffList = null;
        if (oppDict.TryGetValue(opp, out buffList))
        {
            List<Buff> cloneList = CloneEffectBuffList(buffList);
            for (int i = 0; i < cloneList.Count; i++)
            {
                Buff buff = cloneList[i];
                EffectBuff(buff, battleController, target);
            }
        }
    }

    /// <summary>
    /// Removes the buff once effectCount reaches maxEffectCount, counting triggers that the
    /// interval skipped. With max 3 and interval 1 it goes after the third passing trigger; max 0
    /// removes it after the first.
    /// </summary>
    public void EffectBuff(Buff buff, BattleController battleController, Card target = null)
    {
        BuffHandler handler = GetBuffHandler(buff);
        if (handler.CheckThenEffect(buff, battleController, target))
        {
            if (buff.effectCount >= buff.maxEffectCount)
            {
                RemoveBuff(buff);
            }
        }
    }

    /// <summary>
    /// Only buffs on this player's side whose stored turn count differs from the current one tick,
    /// so repeated calls in one turn decrement once. A duration-2 buff made at turn count 5 is
    /// skipped at 5, drops to 1 at 6, and reaches 0 at 7, spawning its time-up buff before removal.
    /// </summary>
    public void ReduceDuration(Player player, BattleController battleController)
    {
        List<Buff> cloneList = CloneEffectBuffList(reduceList);
        for (int i = 0; i < cloneList.Count; i++)
        {
            Buff buff = cloneList[i];
            if (buff.owner.side == player.side && buff.turnCount != player.turnCount)
            {
                buff.turnCount = player.turnCount;
                buff.duration--;
                if (buff.duration == 0)
                {
                    CreateBuffByBuff(buff.GetTimeUpBuffGenId(), buff, battleController);
                    RemoveBuff(buff);
                }
            }
        }
    }
}
