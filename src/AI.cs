/*
 * Holds one card's AI evaluation for a turn. An AIData names the card and bundles a move result,
 * an attack result and a skill result, and each result has its own state enum. Every part has a
 * Reset so AIManager can reuse pooled entries, with Wait as the state before any checker has run.
 * The Can methods turn those states into yes or no answers for AIManager's final choice.
 */
using System.Collections.Generic;
using UnityEngine;

//AI
public class AIData
{
    public Card owner;
    public Action action;

    public AIMoveData moveData;
    public AIAttackData attackData;
    public AISkillData skillData;

    public AIData()
    {
        moveData = new AIMoveData();
        attackData = new AIAttackData();
        skillData = new AISkillData();
    }

    /// <summary>
    /// Returns the entry to its just-built state so a pooled object carries nothing over from the
    /// card it served before.
    /// </summary>
    public void Reset()
    {
        action = Action.None;

        owner = null;

        moveData.Reset();
        attackData.Reset();
        skillData.Reset();
    }

    public enum Action
    {
        None,
        Move,
        Attack,
        Skill,
        AttackThenMove,
        SkillThenMove,
        MoveThenAttack,
        MoveThenSkill
    }
}

public class AIMoveData
{
    public State state;
    //移动目标格子
    public Tile target;

    //距离
    public int step = int.MaxValue;

    public AIMoveData() { }

    public void Reset()
    {
        state = State.Wait;
        target = null;
        // step goes back to int.MaxValue so that, in the ascending sort by step, an entry with no
        // distance found sorts last.
        step = int.MaxValue;
    }

    /// <summary>
    /// Wait, Escape and CloseTo all count as able to move; only None and NoMove refuse.
    /// </summary>
    public bool CanMove()
    {
        return state != State.None && state != State.NoMove;
    }

    //移动目标
    public enum State
    {
        Wait,
        None,//无法移动
        NoMove,//无须移动
        Escape,//逃离对方
        CloseTo//接近对方
    }
}

public class AIAttackData
{
    public State state;
    //攻击目标格子
    public Tile target;
    //攻击力
    public int damage;

    public AIAttackData() { }

    public void Reset()
    {
        state = State.Wait;
        target = null;
        damage = 0;
    }

    public bool CanAttack()
    {
        return state != State.None && state != State.CantAttack;
    }

    /// <summary>
    /// True for the two imprint states, which AIManager checks before any other choice.
    /// </summary>
    public bool IsImprintAttack()
    {
        return state == State.ImprintNormal || state == State.ImprintKill;
    }

    //进攻目标
    public enum State
    {
        Wait,
        None,//无法攻击
        CantAttack,//攻击手段不足
        Normal,//一般攻击
        Kill,//攻击必杀
        ImprintNormal,//一般印记攻击
        ImprintKill//印记必杀攻击
    }
}

public class AISkillData
{
    public State state;
    //技能目标格子
    public Tile target;
    public Skill skill;
    //技能伤害
    public int damage;

    public float chance;

    public List<Tile> availableTileList = new List<Tile>();

    public AISkillData() { }

    public void Reset()
    {
        state = State.Wait;
        target = null;
        skill = null;
        damage = 0;
        availableTileList.Clear();
        chance = 0f;
    }

    public bool CanSkill()
    {
        bool usable = state != State.None && state != State.CantSkill;
        // Each call rolls again: with chance 0.25 about one call in four passes, and chance 0
        // never does because the roll is never below 0.
        bool chosen = UnityEngine.Random.Range(0f, 1f) < chance;
        return usable && chosen;
    }

    //进攻目标
    public enum State
    {
        Wait,
        None,//无法攻击
        CantSkill,//法术成功率为0
        Normal//一般攻击
    }
}
