/*
 * One row of the coin shop list. Assigning data fills the icon, price icon, price, name and count
 * from a ShopData, and a click forwards that ShopData to the owning BuyCoinPanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyCoinItemRenderer : ItemRenderer
{
    public Image iconImg;
    public Image priceImg;
    public Text prictTxt;
    public Text nameTxt;
    public Text numTxt;

    public BuyCoinPanel buyCoinPanel;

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
            // A value that is not a ShopData is still stored in base.data, but the previous
            // visuals stay unchanged.
            if (shopData != null)
            {
                iconImg.sprite = shopData.GetIcon();
                priceImg.sprite = shopData.GetPriceIcon();
                prictTxt.text = shopData.GetPrice();
                nameTxt.text = shopData.GetName();
                numTxt.text = shopData.GetNum();
            }
        }
    }

    public void OnClick()
    {
        buyCoinPanel.Buy(data as ShopData);
    }
}
