/*
 * Jewel shop view. OnWillShow loads the jewel list and reloads the ListView. Buy checks the
 * ShopData, sends a BuyJewel request with the chest item ids, and opens a ChestOpenPanel right
 * away so it animates while the reply is pending. On success the reply updates coins, diamonds,
 * jewel buy state and stored items, and the panel receives one JewelRewardData per item. On
 * failure the panel is closed. Either way the list reloads, so rows show the new counts and free
 * timers.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuyJewelView : View
{
    public ListView listView;

    private List<ShopData> list;

    /// <summary>
    /// The chest panel opened by the pending purchase; it is cleared once the reply arrives.
    /// </summary>
    private ChestOpenPanel chestOpenPanel;

    protected override void Awake()
    {
        base.Awake();
        listView.getItemCountDelegate = getItemCountDelegate;
        listView.itemRendererForPositionDelegate = itemRendererForPositionDelegate;
    }

    protected override void OnWillShow()
    {
        list = ConfigHelper.GetManager<ShopManager>().GetJewelList();
        listView.Reload();
    }

    public void Buy(ShopData shopData)
    {
         // If CheckBuy returns false, no request is sent and no panel opens.
         if (!shopData.CheckBuy())
         {
             return;
         }
        JsonData chestItemIdJson = ConfigHelper.GetManager<JewelManager>().GetChestItemIdJson(shopData);
        ShopRequest.BuyJewel(shopData.extra, chestItemIdJson).ResultEvent.AddListener(OnBuyJewelResult);
        chestOpenPanel = ChestOpenPanel.Create();
    }

    private void OnBuyJewelResult(bool success, JsonData json)
    {
        if (success)
        {
            JsonData userJson = json["user"];
            // Only the currency keys present in the reply overwrite the session values.
            if (JsonUtil.ContainKey(userJson, "coin"))
            {
                Session.myUserData.coin = JsonUtil.ToInt(userJson, "coin");
            }
            if (JsonUtil.ContainKey(userJson, "diamond"))
            {
                Session.myUserData.diamond = JsonUtil.ToInt(userJson, "diamond");

            }


            JsonData jewelJson = json["jewel"];//买宝石的结果
            JewelManager jewelManager = ConfigHelper.GetManager<JewelManager>();
            jewelManager.ParseBuyJson(jewelJson);

            JsonData itemsJson = json["items"];
            List<RewardData> rewardList = new List<RewardData>();
            for (int i = 0; i < itemsJson.Count;++i )
            {
                // SetItem stores the item and returns it; JewelRewardData then counts its num up
                // by one from num - 1.
                Item item = Session.itemManager.SetItem(itemsJson[i]);
                JewelRewardData jewelRewardData = new JewelRewardData(item);
                rewardList.Add(jewelRewardData);
            }
            chestOpenPanel.SetDataList(rewardList);
        }
        else
        {
            chestOpenPanel.Close();
        }
        // Cleared so a later reply cannot touch a panel that has already been handed off.
        chestOpenPanel = null;
        // The rows are rebuilt because buy counts and free timers may have changed.
        listView.Reload();

    }



    void CloseComplete()
    {
        Destroy(gameObject);
    }

    int getItemCountDelegate()
    {
        return list.Count;
    }

    ItemRenderer itemRendererForPositionDelegate(int position)
    {
        BuyJewelItemRenderer item = listView.CreateItemRenderer(string.Empty) as BuyJewelItemRenderer;
        item.data = list[position];
        return item;
    }

    
}
