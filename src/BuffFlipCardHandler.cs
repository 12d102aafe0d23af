/*
 * Flips cards to the caster's side: either the buff owner, or cards on randomly chosen tiles from
 * the grid's reverse card list, as selected by param1.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuffFlipCardHandler : BuffHandler
{
    /// <summary>
    /// Matched against param1 by hash code, which for this int enum is 0 for Current and 1 for
    /// Other.
    /// </summary>
    public enum FlipTarget
    {
        Current,
        Other,
    }

    public BuffFlipCardHandler()
    {
    }

    protected override void EffectBuff(Buff buff, BattleController battleController, Card target)
    {
        int type = StringUtil.ToInt(buff.data.param1);
        if (type == FlipTarget.Current.GetHashCode())
        {
            BuffEffectHitCallBack(buff, battleController, () =>
            {
                battleController.FlipCard(buff.owner, buff.caster.side);
            });
        }
        else if (type == FlipTarget.Other.GetHashCode())
        {
            int count = buff.GetIntValue();
            GridMap gridMap = battleController.GetGridMap();
            List<Tile> list = gridMap.GetReverseCardTileList();
            // The buff value sets how many random tiles are taken. Each tile gets its own effect
            // from the owner. card is declared inside the loop, so each callback flips its own
            // card.
            List<Tile> randomList = list.GetRangeRandom(count);
            for (int i = 0; i < randomList.Count; i++)
            {
                Tile tile = randomList[i];
                Card card = tile.card;
                BuffEffectHitCallBack(buff.owner.transform, card.transform, buff, battleController, () =>
                {
                    battleController.FlipCard(card, buff.caster.side);
                });
            }
        }
    }
}
