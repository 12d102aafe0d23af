/*
 * One row of the jewel shop. Assigning data shows the name and icon, plus a description holding
 * the number of buys left until the next multiple of GOOD_INTERVAL. If the item has a free buy and
 * its timer has run out, the price reads "free"; otherwise the normal price shows, and a free item
 * gets a countdown line. While that countdown is shown, FixedUpdate refreshes it each physics
 * step, and when it reaches zero it reassigns data so the row redraws as free.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyJewelItemRenderer : ItemRenderer
{
    public Image iconImg;
    public Image priceImg;
    public Text prictTxt;
    public Text nameTxt;
    public Text descTxt;

    public BuyJewelView buyPanel;

    /// <summary>
    /// Description without the countdown line, kept so FixedUpdate can rebuild the text each step.
    /// </summary>
    private string descFirstLine;
    /// <summary>
    /// Turns the per-step countdown refresh in FixedUpdate on or off.
    /// </summary>
    private bool updateTime;



    public override object data
    {
        get
        {
            return base.data;
        }
        set
        {
            base.data = value;
            ShopData shopData = value as ShopData;
            if (shopData != null)
            {
                iconImg.sprite = shopData.GetIcon();
                nameTxt.text = shopData.GetName();
                JewelManager jewelManager = ConfigHelper.GetManager<JewelManager>();
                int count = jewelManager.GetBuyCount(shopData);
                // Buys left until the next multiple of GOOD_INTERVAL. With an interval of 10 and
                // 23 buys, 23 % 10 = 3 gives 7; at exactly 20 buys it gives 10, not 0.
                count = JewelManager.GOOD_INTERVAL - (count % JewelManager.GOOD_INTERVAL);
                string descStr = descFirstLine = shopData.GetDesc().Replace("%NUM%", count.ToString());
                float freeTime = jewelManager.GetNextFreeTime();
                // The price shows as free only when the item offers a free buy and the timer has
                // already run out.
                if (jewelManager.HasFree(shopData) && freeTime <= 0)
                {
                    priceImg.enabled = false;
                    prictTxt.text = Language.GetStr("Public", "free");  
                } else
                {
                    priceImg.enabled = true;
                    priceImg.sprite = shopData.GetPriceIcon();
                    prictTxt.text = shopData.GetPrice();
                    if (jewelManager.HasFree(shopData))
                    {
                        descStr += "\n" + NumberUtil.getTimeString(freeTime, true) + Language.GetStr("Public", "free");
                        // The countdown keeps running through FixedUpdate until freeTime drops to
                        // zero.
                        updateTime = true;
                    }
                }
                descTxt.text = descStr;
            }
            else
            {
                updateTime = false;
            }
        }
    }


    public void OnClick()
    {
        buyPanel.Buy(data as ShopData);
    }

    public void FixedUpdate()
    {
        // Rows without a running countdown skip all work here.
        if (!updateTime)
        {
            return;
        }
        ShopData shopData = data as ShopData;
        JewelManager jewelManager = ConfigHelper.GetManager<JewelManager>();
        float freeTime = jewelManager.GetNextFreeTime();
        int count = jewelManager.GetBuyCount(shopData);
        count = JewelManager.GOOD_INTERVAL - (count % JewelManager.GOOD_INTERVAL);
        string descStr = descFirstLine;
        if (freeTime > 0)
        {
            descStr += "\n" + NumberUtil.getTimeString(freeTime, true) + " " + Language.GetStr("Public", "free");

        }
        else
        {
            updateTime = false;
            // Reassigning data runs the setter again; freeTime is now at most zero, so the row
            // takes the free branch.
            data = data;
        }

        descTxt.text = descStr;

    }


}
