/*
 * Kills the buff owner by setting its hp to zero once the caster-to-owner effect hits.
 */
using LitJson;
using UnityEngine;

public class BuffDestroyHandler : BuffHandler
{
    public BuffDestroyHandler()
    {
    }

    protected override void EffectBuff(Buff buff, BattleController battleController, Card target)
    {
        BuffEffectHitCallBack(buff, battleController, () =>
        {
            buff.owner.hp = 0;
        });
    }
}
