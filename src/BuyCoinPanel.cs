/*
 * Coin shop popup. Show loads the coin ShopData list from ShopManager and reloads the ListView,
 * which pulls the row count and each row through the two delegates wired in Awake. Buy only shows
 * an alert text. Closing destroys the object.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class BuyCoinPanel : Panel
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
        list = ConfigHelper.GetManager<ShopManager>().GetCoinList();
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
        BuyCoinItemRenderer item = listView.CreateItemRenderer(string.Empty) as BuyCoinItemRenderer;
        item.data = list[position];
        return item;
    }


    public static BuyCoinPanel Create()
    {
        BuyCoinPanel buyCoinPanel = GameObjectPool.Instantiate<BuyCoinPanel>("Prefabs/UI/BuyCoinPanel");
        PopUpManager.AddToCanvas(buyCoinPanel.gameObject);
        buyCoinPanel.Show();
        return buyCoinPanel;
    }
}
