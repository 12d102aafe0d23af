/*
 * Changes the extra crystal count of the effect target's player by the buff value. Each unit is
 * one effect flying to that hero's extra crystal text.
 */
using UnityEngine;

public class BuffGetExtraMCHandler : BuffHandler
{
    public BuffGetExtraMCHandler()
    {
    }

    protected override void EffectBuff(Buff buff, BattleController battleController, Card target)
    {
        Card card = GetEffectTarget(buff, battleController);
        Player player = battleController.GetPlayer(card.side);

        int count = buff.GetIntValue();
        // Sign and magnitude are split so that each hit moves one unit: -3 gives three hits of -1,
        // and 0 gives no hits.
        int sign = (int)Mathf.Sign(count);
        count = Mathf.Abs(count);

        for (int i = 0; i < count; i++)
        {
            BuffEffectHitCallBack(buff, player.hero, battleController, () =>
            {
                player.crystalExtra += sign;
            });
        }
    }

    /// <summary>
    /// Unlike the base overload, this calls the callback without a null check, so callBack must be
    /// non-null.
    /// </summary>
    protected void BuffEffectHitCallBack(Buff buff, Hero hero, BattleController battleController, CallBackUtil.SimpleCallBack callBack)
    {
        Effect effect = Effect.Create(buff.GetEffect(), buff.owner.GetBuffTrans(), hero.crystalExtraTxt.transform);
        if (effect != null)
        {
            effect.HitEvent.AddListener((Effect eff) =>
            {
                callBack();
            });
        }
        else
        {
            callBack();
        }
    }
}
