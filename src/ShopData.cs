/*
 * One shop item row. Init reads its sort, price type, price, count, extra text and localized name
 * and description. The getters format these for display, and CheckBuy decides whether a purchase
 * may go ahead.
 */
using System.Xml;
using UnityEngine;

/// <summary>
/// 商店商品配置
/// </summary>
public class ShopData : ConfigData
{
    /// <summary>
    /// Decoded through GetEnum from the sort attribute; ShopManager keeps one list for each member.
    /// </summary>
    public enum Sort
    {
        Coin,
        Diamond,
        Jewel,
    }

    public enum PriceType
    {
        Coin,
        Diamond,
        Money,
    }

    public Sort sort;
    public PriceType priceType;
    public int price;
    public int num;
    public string extra;
    public ConfigWord name;
    public ConfigWord desc;

    public override void Init(XmlElement xml)
    {
        id = xml.GetAttribute("id");
        sort = GetEnum<Sort>(xml, "sort");
        priceType = GetEnum<PriceType>(xml, "price_type");
        price = GetInt(xml, "price");
        num = GetInt(xml, "num");
        extra = xml.GetAttribute("extra");
        name = new ConfigWord("name", xml);
        desc = new ConfigWord("desc", xml);
    }

    public Sprite GetIcon()
    {
        return Resources.Load<Sprite>("Textures/Shop/" + id);
    }

    public Sprite GetPriceIcon()
    {
        // Only Coin prices load the gold sprite; Diamond and Money prices both load the diamond
        // sprite.
        return Resources.Load<Sprite>(priceType == PriceType.Coin ? "Textures/Utils/gold_7" : "Textures/Utils/diamond");
    }

    public string GetPrice()
    {
        return price.ToString();
    }

    public string GetName()
    {
        return name.GetValue();
    }

    public string GetNum()
    {
        return num.ToString();
    }

    public string GetDesc()
    {
        return desc.GetValue();
    }

    // 每日免费一次，否则检查金币或钻石是否足够
    public bool CheckBuy()
    {
        JewelManager jewelManager = ConfigHelper.GetManager<JewelManager>();
        // The free claim applies only when JewelManager counts this item as free and its next free
        // time has come (zero or below). In that case the price is not checked at all.
        if (jewelManager.HasFree(this) && jewelManager.GetNextFreeTime() <= 0)
        {
            return true;
        }
        // With a price of 100 and 80 coin, this shows the noCoin alert and refuses. CheckBuy only
        // checks and never deducts anything.
        if (priceType == PriceType.Coin && Session.myUserData.coin < price)
        {
            AlertPanel.Show(Language.GetStr("Public", "noCoin"));
            return false;
        }
        if (priceType == PriceType.Diamond && Session.myUserData.diamond < price)
        {
            AlertPanel.Show(Language.GetStr("Public", "noDiamond"));
            return false;
        }
        // Money prices pass here, as do coin or diamond prices the player can afford.
        return true;
    }
}
