/*
 * A buff type whose effect does nothing, though its buffs are still counted and tracked.
 */
using LitJson;
using UnityEngine;

public class BuffNoneHandler : BuffHandler
{
    public BuffNoneHandler()
    {
    }

    protected override void EffectBuff(Buff buff, BattleController battleController, Card target)
    {
    }
}
