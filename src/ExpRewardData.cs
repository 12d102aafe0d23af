/*
 * Exp reward that counts from the user's current exp up to the given value as the new total. Each
 * step writes the current value into the session exp, so the level, exp text and bar follow it
 * live, and IsLevelUp compares that level with the one captured at construction.
 */
using UnityEngine;
using UnityEngine.UI;
public class ExpRewardData : RewardData
{
    private int oldLevel;

    public ExpRewardData(int num)
        :base(ItemType.Exp, null, num)
    {
        // Captured before any step changes the session exp, so it stays the pre-reward level.
        oldLevel = Session.myUserData.level;
        current = origin = Session.myUserData.exp;
        target = num;

        // Same step rule as coins: the distance is split by DIVIDE and rounded up, with a minimum
        // of 1.
        step = Mathf.CeilToInt((target - origin) / (float)DIVIDE);
        step = Mathf.Max(step, 1);
    }

    public override string GetName()
    {
        return Language.GetStr("Public", "level") + Session.myUserData.level;
    }

    public override Sprite GetIcon()
    {
        WitchData witchData = ConfigHelper.GetManager<WitchManager>().GetData(Session.myUserData.witchId);
        return witchData.GetHead();
    }

    public override Sprite GetIconBg()
    {
        return null;
    }

    public override void UpdateProgress(Text nameTxt, Text progressTxt, Image barImg)
    {
        nameTxt.text = GetName();
        progressTxt.text = Session.myUserData.expStr;
        barImg.fillAmount = Session.myUserData.expPercent;
    }


    public override bool NextStep()
    {
        bool ret = base.NextStep();
        // Written on every step, not only at the end, so UpdateProgress shows intermediate levels.
        Session.myUserData.exp = current;
        return ret;
    }

    public bool IsLevelUp()
    {
        return oldLevel != Session.myUserData.level;
    }

    public int GetOldLevel()
    {
        return oldLevel;
    }

    public int GetNewLevel()
    {
        return Session.myUserData.level; ;
    }

}
