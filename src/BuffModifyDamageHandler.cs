/*
 * When param1 selects SetValue (0), rewrites the pending damage of the acting player's
 * DamageActionData, then plays the effect with no callback.
 */
using LitJson;
using UnityEngine;

public class BuffModifyDamageHandler : BuffHandler
{
    public enum ModifyType
    {
        SetValue,
    }

    public BuffModifyDamageHandler() { }

    protected override void EffectBuff(Buff buff, BattleController battleController, Card target)
    {
        int type = StringUtil.ToInt(buff.data.param1);
        DamageActionData actionData = battleController.GetActionPlayer().actionData as DamageActionData;
        if (type == ModifyType.SetValue.GetHashCode())
        {
            // The earlier damage is replaced, not added to.
            actionData.damageOrigin = buff.GetIntValue();
        }
        BuffEffectHitCallBack(buff, battleController, null);
    }
}
