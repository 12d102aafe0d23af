/*
 * Diamond shop popup. Show loads the diamond ShopData list from ShopManager and reloads the
 * ListView, which pulls the row count and each row through the delegates wired in Awake. Buy only
 * shows an alert text. Closing destroys the object.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class BuyDiamondPanel : Panel
{
    public ListView listView;

    private List<ShopData> list;

    void Awake()
    {
        Closed.AddListener(CloseComplete);
        listView.getItemCountDelegate = getItemCountDelegate;
        listView.itemRendererForPositionDelegate = itemRendererForPositionDelegate;
    }

    public override void Show()
    {
        base.Show();
        // The list has to be assigned before Reload, because both delegates read it.
        list = ConfigHelper.GetManager<ShopManager>().GetDiamondList();
        listView.Reload();
    }

    public void Buy(ShopData shopData)
    {
        AlertPanel.Show(Language.GetStr("Public", "noFunction"));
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
        // A new renderer is created for each requested position and filled through its data
        // setter.
        BuyDiamondItemRenderer item = listView.CreateItemRenderer(string.Empty) as BuyDiamondItemRenderer;
        item.data = list[position];
        return item;
    }


    public static BuyDiamondPanel Create()
    {
        BuyDiamondPanel buyPanel = GameObjectPool.Instantiate<BuyDiamondPanel>("Prefabs/UI/BuyDiamondPanel");
        PopUpManager.AddToCanvas(buyPanel.gameObject);
        buyPanel.Show();
        return buyPanel;
    }
}
