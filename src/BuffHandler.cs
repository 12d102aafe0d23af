/*
 * CheckThenEffect sends each trigger through turn, random-rate, availability and limit checks. It
 * counts the triggers that pass and calls the subclass EffectBuff on every interval-th count.
 * After an actual effect, the end limit decides whether BuffManager spawns a follow-up buff.
 * Subclasses override EffectBuff, and optionally BuffAwake and BuffDead. They use GetEffectTarget
 * and BuffEffectHitCallBack so the change lands when the visual effect hits, or at once when none
 * is created.
 */
using LitJson;
using UnityEngine;
using System.Collections.Generic;

public class BuffHandler
{
    /// <summary>
    /// Returns true whenever all four checks pass, even when the interval skips the effect, and
    /// BuffManager uses that result to compare effectCount with maxEffectCount. The checks
    /// short-circuit left to right, so CheckRate only rolls on the right turn.
    /// </summary>
    public bool CheckThenEffect(Buff buff, BattleController battleController, Card target)
    {
        if (IsRightTurn(buff, battleController) &&
            CheckRate(buff) &&
            IsAvailable(buff, battleController, target) &&
            CheckLimit(buff.data.oppLimit, buff.data.oppSort, buff.data.oppParam, buff.owner, target))
        {
            buff.effectCount++;

            // Interval 3 fires on counts 3, 6 and 9; interval 1 fires on every passing trigger.
            if (buff.effectCount % buff.interval == 0)
            {
                EffectBuff(buff, battleController, target);
                buff.OnEffect();

                // Checked only after a real effect. On success a buff from the end gen id is made
                // with the same caster and owner, and an empty id creates nothing.
                if (CheckEffectEnd(buff, battleController, target))
                {
                    battleController.GetBuffManager().CreateBuffByBuff(buff.GetEndBuffGenId(), buff, battleController);
                }
            }

            return true;
        }
        return false;
    }

    /// <summary>
    /// MyTurn matches when the acting player is on the owner's side, EnemyTurn when the holding
    /// player is; any other value fails.
    /// </summary>
    bool IsRightTurn(Buff buff, BattleController battleController)
    {
        BuffData.EffectTurn effectTurn = buff.data.effectTurn;
        switch (effectTurn)
        {
            case BuffData.EffectTurn.MyTurn:
                return battleController.GetActionPlayer().side == buff.owner.side;
            case BuffData.EffectTurn.EnemyTurn:
                return battleController.GetHoldPlayer().side == buff.owner.side;
            case BuffData.EffectTurn.BothTurn:
                return true;
        }
        return false;
    }

    /// <summary>
    /// TargetDead and SelfDead add a zero-hp test on the target or owner to the sort check; an
    /// unlisted limit fails.
    /// </summary>
    bool CheckLimit(BuffData.Limit limit, BuffData.Sort sort, int param, Card owner, Card target)
    {
        switch (limit)
        {
            case BuffData.Limit.None:
                return true;
            case BuffData.Limit.Target:
                return CheckTarget(sort, param, owner, target);
            case BuffData.Limit.TargetDead:
                return (CheckTarget(sort, param, owner, target) && target.hp == 0);
            case BuffData.Limit.Self:
                return CheckTarget(sort, param, owner, owner);
            case BuffData.Limit.SelfDead:
                return (CheckTarget(sort, param, owner, owner) && owner.hp == 0);
        }
        return false;
    }

    /// <summary>
    /// Rate is out of 1000, with 0 meaning always. Range(0, 1000) draws 0 to 999, so rate 300
    /// passes when the draw is below 300, 30% of the time, and 1000 or more always passes.
    /// </summary>
    bool CheckRate(Buff buff)
    {
        if (buff.rate == 0) return true;

        int random = UnityEngine.Random.Range(0, 1000);
        return (buff.rate > random);
    }

    /// <summary>
    /// This asks whether the trigger's card belongs to the current situation, not whether it is the
    /// right kind. Target limits need it among the current skill targets, and Self limits need it
    /// to match the owner.
    /// </summary>
    protected virtual bool IsAvailable(Buff buff, BattleController battleController, Card target)
    {
        switch (buff.data.oppLimit)
        {
            case BuffData.Limit.None:
                return true;
            case BuffData.Limit.Target:
            case BuffData.Limit.TargetDead:
                return IsAvailableTarget(buff, battleController, target);
            case BuffData.Limit.Self:
            case BuffData.Limit.SelfDead:
                return IsAvailableOwner(buff, battleController, target);
        }
        return false;
    }

    /// <summary>
    /// Only the acting player's SkillActionData can make a target available; a null target, no
    /// action data or any other action type fails.
    /// </summary>
    bool IsAvailableTarget(Buff buff, BattleController battleController, Card target)
    {
        if (target == null) return false;

        ActionData actionData = battleController.GetActionPlayer().actionData;
        if (actionData == null) return false;

        if (actionData is SkillActionData)
        {
            List<Card> list = (actionData as SkillActionData).targetList;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == target)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// For a hero owner, a null card or any card on the hero's side counts; for other owners the
    /// card must be the owner itself.
    /// </summary>
    bool IsAvailableOwner(Buff buff, BattleController battleController, Card owner)
    {
        if (buff.owner is Hero)
        {
            if (owner == null) return true;
            return (buff.owner.side == owner.side);
        }
        return (buff.owner == owner);
    }

    /// <summary>
    /// Card sort accepts any card that passes the param filter, heroes included when param is 0.
    /// Hero ignores param. OppCard and SelfCard first need a different or the same side as the
    /// owner.
    /// </summary>
    bool CheckTarget(BuffData.Sort sort, int param, Card owner, Card target)
    {
        if (sort == BuffData.Sort.Card)
        {
            return CheckCardTarget(param, target);
        }
        else if (sort == BuffData.Sort.Hero)
        {
            return CheckHeroTarget(target);
        }
        else if (sort == BuffData.Sort.OppCard)
        {
            if (target.side != owner.side)
            {
                return CheckCardTarget(param, target);
            }
        }
        else if (sort == BuffData.Sort.SelfCard)
        {
            if (target.side == owner.side)
            {
                return CheckCardTarget(param, target);
            }
        }
        return false;
    }

    /// <summary>
    /// A positive param demands a non-hero card whose card type hash code equals it; param 0 or
    /// less accepts any card.
    /// </summary>
    bool CheckCardTarget(int param, Card target)
    {
        if (param > 0)
        {
            if (target is Hero)
            {
                return false;
            }
            else
            {
                return (param == target.cardInfo.cardData.cardType.GetHashCode());
            }
        }
        return true;
    }

    bool CheckHeroTarget(Card target)
    {
        if (target is Hero)
        {
            return true;
        }
        return false;
    }

    protected virtual void EffectBuff(Buff buff, BattleController battleController, Card target) { }

    /// <summary>
    /// Witch and guild heroes are the Self and Enemy side heroes whatever the owner's side.
    /// AttackTarget reads the acting player's current target tile. Any other value falls back to
    /// the owner.
    /// </summary>
    protected Card GetEffectTarget(Buff buff, BattleController battleController)
    {
        switch (buff.GetEffectTarget())
        {
            case BuffGenData.Target.OppHero:
                return battleController.GetOppPlayer(buff.owner.side).hero;
            case BuffGenData.Target.SelfHero:
                return battleController.GetPlayer(buff.owner.side).hero;
            case BuffGenData.Target.WitchHero:
                return battleController.GetPlayer(Player.Side.Self).hero;
            case BuffGenData.Target.GuildHero:
                return battleController.GetPlayer(Player.Side.Enemy).hero;
            case BuffGenData.Target.AttackTarget:
                return battleController.GetActionPlayer().actionData.targetTile.card;
        }
        return buff.owner;
    }

    /// <summary>
    /// Default effect path, from the caster to the owner.
    /// </summary>
    protected void BuffEffectHitCallBack(Buff buff, BattleController battleController, CallBackUtil.SimpleCallBack callBack)
    {
        BuffEffectHitCallBack(buff.caster.transform, buff.owner.transform, buff, battleController, callBack);
    }

    /// <summary>
    /// If Effect.Create returns an effect, the callback waits for its hit event; with no effect it
    /// runs now. A null callback just plays the effect.
    /// </summary>
    protected void BuffEffectHitCallBack(Transform start, Transform end, Buff buff, BattleController battleController, CallBackUtil.SimpleCallBack callBack)
    {
        Effect effect = Effect.Create(buff.GetEffect(), start.transform, end.transform);
        if (effect != null)
        {
            effect.HitEvent.AddListener((Effect eff) =>
            {
                if (callBack != null)
                {
                    callBack();
                }
            });
        }
        else if (callBack != null)
        {
            callBack();
        }
    }

    /// <summary>
    /// Virtual, so a handler can redefine when its end buff spawns; the default applies the end
    /// limit, sort and param the same way triggers use CheckLimit.
    /// </summary>
    public virtual bool CheckEffectEnd(Buff buff, BattleController battleController, Card target)
    {
        return CheckLimit(buff.data.endLimit, buff.data.endSort, buff.data.endParam, buff.owner, target);
    }

    /// <summary>
    /// BuffManager calls BuffAwake right after the buff is registered and BuffDead right after it
    /// leaves its owner; both default to doing nothing.
    /// </summary>
    public virtual void BuffAwake(Buff buff, BattleController battleController) { }

    public virtual void BuffDead(Buff buff, BattleController battleController) { }
}
