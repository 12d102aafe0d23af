/*
 * One reward cell in the chest panel's final layout; assigning a RewardData shows its icon,
 * optional background and increase text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChestItemRenderer : ItemRenderer
{
    public Image iconImg;
    public Image iconBgImg;
    public Text numTxt;


    public override object data
    {
        get
        {
            return base.data;
        }
        set
        {
            base.data = value;
            RewardData rewardData = value as RewardData;
            if (rewardData != null)
            {
                iconImg.sprite = rewardData.GetIcon();
                iconBgImg.sprite = rewardData.GetIconBg();
                // The background image is hidden when the reward has no background sprite, as for
                // coin, exp and jewel rewards.
                iconBgImg.enabled = (iconBgImg.sprite != null);
                numTxt.text = rewardData.GetNumIncrease();
            }
        }
    }
}
