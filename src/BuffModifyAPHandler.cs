/*
 * Adds the buff value to the action points of the effect target's player. The effect is visual
 * only, and the points change at once rather than on hit.
 */
using LitJson;
using UnityEngine;

public class BuffModifyAPHandler : BuffHandler
{
    public BuffModifyAPHandler()
    {
    }

    protected override void EffectBuff(Buff buff, BattleController battleController, Card target)
    {
        Card targetCard = GetEffectTarget(buff, battleController);
        Player player = battleController.GetPlayer(targetCard.side);

        BuffEffectHitCallBack(buff.owner.GetBuffTrans(), player.hero.apTxt.transform, buff, battleController, null);

        player.ap += buff.GetIntValue();
    }
}
