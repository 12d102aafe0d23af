/*
 * Heals the owner by the buff value from the caster, when the effect hits or at once if none is
 * created; this handler does not use GetEffectTarget.
 */
using LitJson;
using UnityEngine;

public class BuffHealHandler : BuffHandler
{
    public BuffHealHandler()
    {
    }

    protected override void EffectBuff(Buff buff, BattleController battleController, Card target)
    {
        Effect effect = Effect.Create(buff.GetEffect(), buff.caster.transform, buff.owner.transform);
        if (effect != null)
        {
            effect.HitEvent.AddListener((Effect eff) =>
            {
                battleController.MakeHeal(buff.caster, buff.owner, buff.GetIntValue());
            });
        }
        else
        {
            battleController.MakeHeal(buff.caster, buff.owner, buff.GetIntValue());
        }
    }
}
