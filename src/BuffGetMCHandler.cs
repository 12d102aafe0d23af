/*
 * Changes the target player's base crystal count by the buff value, one unit per effect from the
 * owner's buff transform to the hero's crystal text; a value of 2 plays two effects, each adding
 * 1.
 */
using UnityEngine;

public class BuffGetMCHandler : BuffHandler
{
    public BuffGetMCHandler()
    {
    }

    protected override void EffectBuff(Buff buff, BattleController battleController, Card target)
    {
        Card card = GetEffectTarget(buff, battleController);
        Player player = battleController.GetPlayer(card.side);

        int count = buff.GetIntValue();
        int sign = (int)Mathf.Sign(count);
        count = Mathf.Abs(count);

        for (int i = 0; i < count; i++)
        {
            BuffEffectHitCallBack(buff.owner.GetBuffTrans(), player.hero.crystalText.transform, buff, battleController, () =>
            {
                player.crystalOrigin += sign;
            });
        }
    }
}
