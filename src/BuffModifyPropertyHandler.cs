/*
 * Adds attack and hp from the buff's integer array to the owner, when the caster-to-owner effect
 * hits or at once without an effect.
 */
using UnityEngine;

public class BuffModifyPropertyHandler : BuffHandler
{
    public BuffModifyPropertyHandler()
    {
    }

    protected override void EffectBuff(Buff buff, BattleController battleController, Card target)
    {
        int[] intArr = buff.GetIntArr();
        // Missing entries count as zero: [2] gives +2 attack and no hp, while [1, 3] gives +1
        // attack and +3 hp.
        int atk = intArr.Length > 0 ? intArr[0] : 0;
        int hp = intArr.Length > 1 ? intArr[1] : 0;

        Effect effect = Effect.Create(buff.GetEffect(), buff.caster.transform, buff.owner.transform);
        if (effect != null)
        {
            effect.HitEvent.AddListener((Effect eff) =>
            {
                buff.owner.hp += hp;
                buff.owner.atk += atk;
            });
        }
        else
        {
            buff.owner.hp += hp;
            buff.owner.atk += atk;
        }
    }
}
