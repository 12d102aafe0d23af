/*
 * Coin reward that counts from the user's current coins up to the given value, which is treated as
 * the new total. The session coin count is overwritten with that total only when the count
 * finishes.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinRewardData :RewardData
{
    public CoinRewardData(int num)
        : base(ItemType.Coin, null, num)
    {
        current = origin = Session.myUserData.coin;
        target = num;

        // If DIVIDE were 10, going from 100 to 350 gives 25 per step; the Max keeps the step at
        // least 1 when the target is not above the start.
        step = Mathf.CeilToInt((target - origin) / (float)DIVIDE);
        step = Mathf.Max(step, 1);
        
    }

    public override string GetName()
    {
        return Language.GetStr("Public", "coin");
    }

    public override Sprite GetIcon()
    {
        return Resources.Load<Sprite>("Textures/Utils/gold_7");
    }

    public override Sprite GetIconBg()
    {
        return null;
    }

    public override void UpdateProgress(Text nameTxt, Text progressTxt, Image barImg)
    {
        progressTxt.text = current.ToString();
        barImg.fillAmount = 1;
    }



    public override bool NextStep()
    {
        bool ret = base.NextStep();
        if (ret)
        {
            // Written only at the end, so GetIcon and the panel show the old total until the count
            // completes.
            Session.myUserData.coin = target;
        }
        return ret;
    }





}
