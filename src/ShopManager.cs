/*
 * Loads shop_config and also files each item under its sort, so callers get ready-made coin,
 * diamond and jewel lists.
 */
using System.Collections.Generic;

/// <summary>
/// 商店管理
/// </summary>
public class ShopManager : ConfigManager
{
    private Dictionary<ShopData.Sort, List<ShopData>> sortDict = new Dictionary<ShopData.Sort, List<ShopData>>();

    public ShopManager()
    {
        // The lists must exist before InitByXML runs, because AddData indexes sortDict by each
        // row's sort.
        sortDict.Add(ShopData.Sort.Coin, new List<ShopData>());
        sortDict.Add(ShopData.Sort.Diamond, new List<ShopData>());
        sortDict.Add(ShopData.Sort.Jewel, new List<ShopData>());
        InitByXML<ShopData>("XML/Config/All/shop_config");
    }

    protected override void AddData(ConfigData data)
    {
        base.AddData(data);
        ShopData shopData = data as ShopData;
        // Runs whatever base.AddData decided, so a row with a duplicate id still lands in its
        // sort's list.
        sortDict[shopData.sort].Add(shopData);
    }

    public List<ShopData> GetCoinList()
    {
        return sortDict[ShopData.Sort.Coin];
    }

    public List<ShopData> GetDiamondList()
    {
        return sortDict[ShopData.Sort.Diamond];
    }

    public List<ShopData> GetJewelList()
    {
        return sortDict[ShopData.Sort.Jewel];
    }
}
