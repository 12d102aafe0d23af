/*
 * Stops the owner from acting while any Disaction buff remains on it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuffDisactionHandler : BuffHandler
{
    public BuffDisactionHandler()
    {
    }

    protected override void EffectBuff(Buff buff, BattleController battleController, Card target)
    {
        // Set on each effect, not on awake, so the owner keeps acting until the buff first fires.
        buff.owner.actionEnabled = false;
    }

    /// <summary>
    /// BuffManager calls this after taking the dying buff off its owner; action returns only if no
    /// other Disaction buff is left.
    /// </summary>
    public override void BuffDead(Buff buff, BattleController battleController)
    {
        bool disaction = false;
        Card owner = buff.owner;
        List<Buff> buffList = owner.GetBuffList();
        for (int i = 0; i < buffList.Count; i++)
        {
            Buff item = buffList[i];
            if (item.data.buffType == BuffData.BuffType.Disaction)
            {
                disaction = true;
                break;
            }
        }
        buff.owner.actionEnabled = !disaction;
    }
}
