/*
 * Shifts a hero's crystal modifier for as long as the buff lives: BuffAwake adds the buff value
 * and BuffDead subtracts it. EffectBuff keeps the base no-op. A change to a hero makes every card
 * of that player refresh its own modifier.
 */
using LitJson;
using UnityEngine;
using System.Collections.Generic;

public class BuffModifyMCSpendHandler : BuffHandler
{
    public enum Target
    {
        None,
        SelfHero,
        OppHero,
    }

    public BuffModifyMCSpendHandler() { }

    /// <summary>
    /// Returns null before the battle is ready or when param1 maps to None, and either case makes
    /// awake and dead do nothing.
    /// </summary>
    private Card GetTargetCard(Buff buff, BattleController battleController)
    {
        if (!battleController.IsBattleReady())
        {
            return null;
        }

        Target target = EnumHelper.GetEnumByCode<Target>(StringUtil.ToInt(buff.data.param1));
        Card card = null;

        switch (target)
        {
            case Target.SelfHero:
                card = battleController.GetPlayer(buff.owner.side).hero;
                break;
            case Target.OppHero:
                card = battleController.GetOppPlayer(buff.owner.side).hero;
                break;
        }

        return card;
    }

    public override void BuffAwake(Buff buff, BattleController battleController)
    {
        Card card = GetTargetCard(buff, battleController);
        if (card == null)
        {
            return;
        }

        // A value of -1 lowers the modifier by 1 on awake, and BuffDead raises it back by 1.
        card.crystalModify += buff.GetIntValue();

        // Only a hero triggers the refresh, so each card of that player recomputes from the new
        // hero value.
        if (card is Hero)
        {
            List<Card> cardList = battleController.GetPlayer(card.side).cardList;
            for (int i = 0; i < cardList.Count; i++)
            {
                cardList[i].RefreshCrystalModify();
            }
        }
    }

    public override void BuffDead(Buff buff, BattleController battleController)
    {
        Card card = GetTargetCard(buff, battleController);
        if (card == null)
        {
            return;
        }

        card.crystalModify -= buff.GetIntValue();

        if (card is Hero)
        {
            List<Card> cardList = battleController.GetPlayer(card.side).cardList;
            for (int i = 0; i < cardList.Count; i++)
            {
                cardList[i].RefreshCrystalModify();
            }
        }
    }
}
