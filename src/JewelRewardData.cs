/*
 * Jewel reward for one received jewel. It counts in a single step from num - 1 to num, shows the
 * jewel's name with its level, and returns empty increase text so the chest layout cell shows no
 * count.
 */
using UnityEngine;
using UnityEngine.UI;

public class JewelRewardData : RewardData
{

    public JewelRewardData(Item item)
        :base(ItemType.Jewel, item.itemId, 1)
    {
        // Starting one below the received count makes the first NextStep reach the target.
        current = origin = item.num - 1;
        target = item.num;
        step = 1;
    }

    public override string GetName()
    {

        JewelData jewelData = ConfigHelper.GetManager<JewelManager>().GetData(id);
        return jewelData.GetName() + " " + Language.GetStr("Public", "level") + jewelData.level;
    }

    public override Sprite GetIcon()
    {
        JewelData jewelData = ConfigHelper.GetManager<JewelManager>().GetData(id);
        return jewelData.GetIcon(); ;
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

    public override string GetNumIncrease()
    {
        return string.Empty;
    }
}
