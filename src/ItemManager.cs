/*
 * Keeps the player's items in three indexes and a ten-slot deck of selected cards, plus price and
 * compose settings read from JSON. Init clears the indexes and rebuilds them from a JSON array,
 * then rebuilds the card library and restores the selected slots from PlayerPrefs under a key per
 * user and witch. SetItem and ParseItemList apply later updates to the same indexes, and every add
 * goes through AddItem so all three stay in step. InitPrice must run before GetPrice, since the
 * price table is created there.
 */
using LitJson;
using System;
using System.Collections.Generic;
public class ItemManager
{
    // 所有物品
    Dictionary<long, Item> itemDict;

    // 按类型分
    Dictionary<Item.ItemType, List<Item>> itemDictByType;

    //按物品ID分，用于未装备过的物品，但数量大于0，可以装备
    Dictionary<string, Item> itemDictByItemId;

    // 已选出战卡牌
    CardItem[] selectedCards;


    public const string KEY_ITEM_TYPE = "type";
    public const string KEY_ITEM_LEVEL = "level";
    public const string KEY_ITEM_ID = "id";

    public ItemManager()
    {
        itemDict = new Dictionary<long, Item>();
        itemDictByType = new Dictionary<Item.ItemType, List<Item>>();
        itemDictByItemId = new Dictionary<string, Item>();

    }

    public void Init(JsonData json)
    {
        // Cleared first because AddItem uses Dictionary.Add, which throws on keys left from an
        // earlier Init.
        itemDict.Clear();
        itemDictByType.Clear();
        itemDictByItemId.Clear();
        for (int i = 0; i < json.Count; i++)
        {
            AddItem(json[i]);
        }

        // Runs after the items are loaded; the card library itself is built from the card config,
        // not from these items.
        InitCardsLib();
    }

    private Item AddItem(JsonData json)
    {
        Item item = new Item();
        item.Init(json);
        return AddItem(item);
    }

    /// <summary>
    /// The same object goes into all three indexes, so later edits to an Item show through each of
    /// them.
    /// </summary>
    private Item AddItem(Item item)
    {
        itemDict.Add(item.id, item);
        itemDictByItemId.Add(GetItemIdKey(item), item);
        List<Item> list = GetItemList(item.itemType);
        list.Add(item);
        return item;
    }

    private string GetItemIdKey(Item item)
    {
        // Plain concatenation with no separator: type Fragment with item id "a1" gives
        // "Fragmenta1".
        return item.itemType.ToString() + item.itemId;
    }

    private string GetItemIdKey(Item.ItemType itemType, string itemId)
    {
        return itemType.ToString() + itemId;
    }

    //获取相应的物品集合
    public List<Item> GetItemList(Item.ItemType itemType)
    {
        // A type seen for the first time gets an empty list stored for it, so callers never get
        // null and may add to the returned list directly.
        List<Item> list = null;
        itemDictByType.TryGetValue(itemType, out list);
        if (list == null)
        {
            list = new List<Item>();
            itemDictByType.Add(itemType, list);
        }
        return list;
    }

    //获取指定物品
    public Item GetItem(long id)
    {
        Item item = null;
        itemDict.TryGetValue(id, out item);
        return item;
    }
    //获取指定物品
    public Item GetItem(Item.ItemType itemType, string itemId)
    {
        Item item = null;
        itemDictByItemId.TryGetValue(GetItemIdKey(itemType, itemId), out item);
        return item;
    }

    /// <summary>
    /// Applies one server record: a known id is re-initialised in place, an unknown one is added,
    /// and a record whose num is 0 removes the item from all three indexes. The item is returned
    /// either way, so the caller can still read a removed item.
    /// </summary>
    public Item SetItem(JsonData json)
    {
        long id = JsonUtil.ToLong(json, KEY_ITEM_ID);
        Item item = GetItem(id);
        if (item == null)
        {
            item = AddItem(json);
        }
        else
        {
            // Init on the existing object keeps the references held by the indexes valid.
            item.Init(json);
        }
        if (item.num == 0)
        {
            itemDict.Remove(item.id);
            itemDictByItemId.Remove(GetItemIdKey(item));
            List<Item> list = GetItemList(item.itemType);
            list.Remove(item);
        }

        return item;
    }



    /////////////////cards//////////////
    Dictionary<string, CardItem> cardLibDict = new Dictionary<string, CardItem>();
    List<CardItem> cardLibList = new List<CardItem>();
    /// <summary>
    /// Rebuilds the library from the Basic-sort card config, then fills the ten slots: first from
    /// the saved list of ids, in saved order, then any slot still empty from the library.
    /// SetSelectedCard adjusts selectCount for each placement.
    /// </summary>
    private void InitCardsLib()
    {
        cardLibDict.Clear();
        cardLibList.Clear();
        // The array is kept and its slots nulled rather than replaced, so references from
        // GetSelectedCards stay valid.
        if (selectedCards == null)
        {
            selectedCards = new CardItem[10];
        }
        else
        {
            for (int i = 0; i < selectedCards.Length; i++)
            {
                selectedCards[i] = null;
            }
        }

        List<CardData> list = ConfigHelper.GetManager<CardConfigManager>().GetCardListBySort(CardData.Sort.Basic);
        for (int i = 0; i < list.Count; i++)
        {
            CardData data = list[i];
            AddCard(data);
        }

        // init cardSelected
        string str = PlayerPrefsManager.GetString(SelectedCardsSaveKey());
        if (!StringUtil.Empty(str))
        {
            // The saved value is the array written by SaveSelectedCards; entry i goes to slot i,
            // and an id not in the library gives null, which SetSelectedCard ignores, leaving that
            // slot for the fill below.
            JsonData json = JsonMapper.ToObject(str);
            for (int i = 0; i < json.Count; i++)
            {
                string id = json[i].ToString();
                CardItem card = GetCardLibItem(id);
                SetSelectedCard(card, i);
                
            }
        }

        // index counts slots filled in this loop, and each search starts at that position in
        // cardLibList; only library cards with count above 0 are chosen, and if none is found the
        // slot stays null.
        int index = 0;
        for (int i = 0; i < selectedCards.Length; i++)
        {
            CardItem card = selectedCards[i];
            if (card == null)
            {
                // fill empty
                for (int j = index; j < cardLibList.Count; j++)
                {
                    CardItem libCard = cardLibList[j];
                    if (libCard.count > 0)
                    {
                        SetSelectedCard(libCard, i);
                        index++;
                        break;
                    }
                }
            }
        }
    }

    private string SelectedCardsSaveKey()
    {
        // Per user and per witch, so each witch keeps its own selection.
        return "cardselected_" + Session.myUserId + "_" + Session.myUserData.witchId;
    }

    public void AddCard(CardData data)
    {
        if (data == null)
        {
            return;
        }
        CardItem card = null;
        // Duplicate config ids are ignored; cardLibList keeps first-added order, which the fill
        // step in InitCardsLib follows.
        if (!cardLibDict.TryGetValue(data.id, out card))
        {
            card = new CardItem(data);
            cardLibList.Add(card);
            cardLibDict.Add(data.id, card);
        }
    }
	
	public List<CardItem> GetCardLibList()
	{
		return cardLibList;
	}

    public CardItem GetCardLibItem(string id)
    {
        CardItem item = null;
        cardLibDict.TryGetValue(id, out item);
        return item;
    }

    public CardItem[] GetSelectedCards()
    {
        return selectedCards;
    }

    /// <summary>
    /// Puts the library card with id origin into slot targetIndex and saves all slots; an unknown
    /// id changes nothing, but the save still runs.
    /// </summary>
    public void SwapSelectedCard(string origin, int targetIndex)
    {
        CardItem item = GetCardLibItem(origin);

        SetSelectedCard(item, targetIndex);

        SaveSelectedCards();
    }

    /// <summary>
    /// A null item is ignored. Otherwise the replaced card loses one selectCount and the new one
    /// gains one, so selectCount equals the number of slots holding that card; putting a card into
    /// a slot it already holds leaves its count unchanged.
    /// </summary>
    private void SetSelectedCard(CardItem item, int targetIndex)
    {
        if (item == null)
        {
            return;
        }

        CardItem current = selectedCards[targetIndex];
        if (current != null)
        {
            current.selectCount--;
        }

        item.selectCount++;
        selectedCards[targetIndex] = item;
    }

    private void SaveSelectedCards()
    {
        // One array entry per slot, with an empty string for an empty slot, so slot positions
        // survive the reload in InitCardsLib.
        JsonData json = JsonMapper.ToObject("[]");
        for (int i = 0; i < selectedCards.Length; i++)
        {
            CardItem item = selectedCards[i];
            json.Add(item != null ? item.data.id : string.Empty);
        }

        PlayerPrefsManager.Set(SelectedCardsSaveKey(), json.ToJson());
    }

    /// <summary>
    /// Rolls each chest entry independently and returns the entries that pass as JSON objects with
    /// id and type. After each entry its itemId, unless it is "all", joins exceptList, which later
    /// fragment picks pass to GetChestItemId.
    /// </summary>
    public static JsonData GetChestItemJson(ChestData chestData)
    {
        JsonData json = JsonMapper.ToObject("[]");
        List<string> exceptList = new List<string>();
        List<ChestItemData> dataList = chestData.GetItemList();
        for (int i = 0; i < dataList.Count; i++)
        {
            ChestItemData itemData = dataList[i];
            JsonData itemJson = PickItemJson(itemData, exceptList);
            if (!itemData.itemId.Equals("all"))
            {
                exceptList.Add(itemData.itemId);
            }
            if (itemJson != null)
            {
                json.Add(itemJson);
            }
        }

        return json;
    }

    private static JsonData PickItemJson(ChestItemData itemData, List<string> exceptList)
    {
        string itemId = string.Empty;
        if (itemData.itemType == Item.ItemType.Fragment)
        {
            // Only fragments get a concrete id, and it is picked before the rate roll; other types
            // keep itemId empty.
            itemId = ConfigHelper.GetManager<CardConfigManager>().GetChestItemId(itemData.itemId, exceptList);
        }
        // Unity's integer Range excludes the upper bound, so r is 0 to 999 and the entry survives
        // when r <= rate: a rate of 250 passes 251 times in 1000, and 1000 or more always passes.
        int r = UnityEngine.Random.Range(0, 1000);
        if (itemData.rate < r)
        {
            return null;
        }

        JsonData json = new JsonData();
        json[KEY_ITEM_ID] = itemId;
        // The type is written as the enum's hash code, its underlying integer value.
        json[KEY_ITEM_TYPE] = itemData.itemType.GetHashCode();
        return json;
    }

    /// <summary>
    /// Returns one Item per record. For an id already held, the stored item's num is updated and
    /// the returned object's num is the change: stored 3 and new 5 gives a returned num of 2. New
    /// ids are added with their full count. Only num is copied to existing items.
    /// </summary>
    public List<Item> ParseItemList(JsonData json)
    {
        List<Item> list = new List<Item>();
        for (int i = 0; i < json.Count; i++)
        {
            Item item = new Item();
            item.Init(json[i]);
            Item old = GetItem(item.id);
            if (old != null)
            {
                int add = item.num - old.num;
                old.num = item.num;
                item.num = add;
            }
            else
            {
                AddItem(item);
            }
            list.Add(item);

        }

        return list;
    }

    Dictionary<string, int> priceDict;
    public void InitPrice(JsonData json)
    {
        if (priceDict == null)
        {
            priceDict = new Dictionary<string, int>();
        }
        else
        {
            priceDict.Clear();
        }

        foreach (string key in json.Keys)
        {
            priceDict.Add(key, JsonUtil.ToInt(json[key]));
        }
    }

    public int GetPrice(Item.ItemType itemType, int level = 0)
    {
        // Keys are the lower-case type name; jewels add their level, so a level 3 jewel looks up
        // "jewel3". A missing key gives 0.
        string id = itemType.ToString().ToLowerInvariant();
        int price = 0;
        if (itemType == Item.ItemType.Jewel)
        {
            id += level;
        }
        priceDict.TryGetValue(id, out price);
        return price;
    }

    int composeFragmentsNeed;
    int composePrice;
    /// <summary>
    /// Reads how many fragments a compose needs and its price from the keys "num" and "price".
    /// </summary>
    public void InitCompose(JsonData json)
    {
        composeFragmentsNeed = JsonUtil.ToInt(json, "num");
        composePrice = JsonUtil.ToInt(json, "price");
    }


    public int GetComposeFragmentNeed()
    {
        return composeFragmentsNeed;
    }

    public int GetComposePrice()
    {
        return composePrice;
    }


}
