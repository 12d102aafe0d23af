/*
 * One row of the diamond shop list. Assigning data fills the icon, price, name and count from a
 * ShopData, and a click forwards that ShopData to the owning BuyDiamondPanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyDiamondItemRenderer : ItemRenderer
{
    public Image iconImg;
    public Text prictTxt;
    public Text nameTxt;
    public Text numTxt;

    public BuyDiamondPanel buyPanel;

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
            // A value that is not a ShopData leaves the row's visuals unchanged.
            if (shopData != null)
            {
                iconImg.sprite = shopData.GetIcon();
                prictTxt.text = shopData.GetPrice();
                nameTxt.text = shopData.GetName();
                numTxt.text = shopData.GetNum();
            }
        }
    }


    public void OnClick()
    {
        buyPanel.Buy(data as ShopData);
    }
}
