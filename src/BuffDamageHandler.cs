/*
 * Deals damage equal to the buff's integer value from the caster to the target chosen by
 * GetEffectTarget, landing when the effect hits or at once without one.
 */
using LitJson;
using UnityEngine;

public class BuffDamageHandler : BuffHandler
{
    public BuffDamageHandler()
    {
    }

    protected override void EffectBuff(Buff buff, BattleController battleController, Card target)
    {
        Card effectTarget = GetEffectTarget(buff, battleController);
        BuffEffectHitCallBack(buff.caster.transform, effectTarget.transform, buff, battleController, () =>
        {
            battleController.MakeDamage(buff.caster, effectTarget, buff.GetIntValue());
        });
    }
}
