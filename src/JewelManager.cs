/*
 * Loads jewel definitions from an XML config and keeps jewel-related player state: which item sits
 * in which inlay slot, saved in PlayerPrefs per user and witch, and the daily shop purchase
 * counters received as JSON. Jewels flagged available form the pool that GetChestItemIdJson draws
 * from by level, with a guaranteed higher level on the fifth draw of each cycle. Inlay entries
 * live in three indexes kept in step by AddInlay and RemoveInlay, which rewrite the saved JSON
 * unless told not to. GetInlayJewelDataList resolves inlays through the item manager in Session to
 * get jewel definitions.
 */
using LitJson;
using System;
using System.Collections.Generic;
using System.Xml;
public class JewelData : ItemData
{
    public string iconPrefix;
    public int level;
    //大分类 
    public Sort[] sortArr;
    //小分类
    public string color;
    public string buffGenId;
    public int buffRate;
    // 真实开放出来
    public bool available;
    public ConfigWord name;
    public ConfigWord desc;
    /// <summary>
    /// Reads every field from attributes; sort is a '|'-separated list of Sort names, and available
    /// is true only when the attribute parses to a number above 0.
    /// </summary>
    public override void Init(XmlElement xml)
    {
        id = xml.GetAttribute("id");
        iconPrefix = xml.GetAttribute("icon");
        level = StringUtil.ToInt(xml.GetAttribute("level"));
        sortArr = StringUtil.SplitToEnum<Sort>(xml.GetAttribute("sort"), '|');
        color = xml.GetAttribute("color");
        buffGenId = xml.GetAttribute("buff_gen");
        buffRate = GetInt(xml, "buff_rate");
        available = StringUtil.ToInt(xml.GetAttribute("available")) > 0;
        name = new ConfigWord("name", xml);
        desc = new ConfigWord("desc", xml);
    }
    public override string GetName()
    {
        return name.GetValue();
    }
    public override string GetDesc()
    {
        return desc.GetValue();
    }
    //是否属于大分类
    public bool ContainSort(Sort sort)
    {
        for (int i = 0; i < sortArr.Length; i++)
        {
            if (sort == sortArr[i])
            {
                return true;
            }
        }
        return false;
    }

    public enum Sort
    {
        Earth,
        Fire,
        Water,
    }

    public override UnityEngine.Sprite GetIcon()
    {
        // Loads the sprite from Resources at "Textures/Jewel/" followed by prefix and level, e.g.
        // prefix "red" at level 2 gives "Textures/Jewel/red2".
        return UnityEngine.Resources.Load<UnityEngine.Sprite>("Textures/Jewel/" + iconPrefix + level);
    }
}

/// <summary>
/// One inlaid jewel: the item id and the slot it fills, given by a Sort and a position within that
/// sort.
/// </summary>
public class JewelInlayData
{
    public long itemId;
    public JewelData.Sort sort;
    public int position;
    /// <summary>
    /// Created once per instance and reused by ToJson, so each call rewrites and returns the same
    /// JsonData object.
    /// </summary>
    JsonData json;
    public JewelInlayData()
    {
        json = JsonMapper.ToObject("{}");
    }

    public void Init(JsonData json)
    {
        itemId = JsonUtil.ToLong(json, "item_id");
        sort = JsonUtil.ToEnum<JewelData.Sort>(json, "sort");
        position = JsonUtil.ToInt(json,"position");
    }

    public void Init(long itemId, JewelData.Sort sort, int position)
    {
        this.itemId = itemId;
        this.sort = sort;
        this.position = position;
    }

    public string GetPosKey()
    {
        return GetPosKey(sort, position);
    }

    public static string GetPosKey(JewelData.Sort sort, int position)
    {
        // Key of the position index, e.g. Fire and 2 give "Fire_2".
        return sort.ToString() + "_"+ position;
    }

    public JsonData ToJson()
    {
        json["item_id"] = itemId;
        // sort is written as the enum's hash code, its underlying integer value.
        json["sort"] = sort.GetHashCode();
        json["position"] = position;
        return json;
    }
}

public class JewelManager : ConfigManager
{
    /// <summary>
    /// Length of the guarantee cycle in shop draws; it also sets the default top level,
    /// GOOD_INTERVAL - 1 = 4.
    /// </summary>
    public const int GOOD_INTERVAL = 5;
    /// <summary>
    /// Only jewels marked available; this is the pool for random draws.
    /// </summary>
    List<JewelData> list;
    /// <summary>
    /// All jewels grouped by color, available or not.
    /// </summary>
    Dictionary<string, List<JewelData>> colorListDict;
    public JewelManager()
    {
        // Created before InitByXML so they exist for any AddData call during loading.
        list = new List<JewelData>();
        colorListDict = new Dictionary<string, List<JewelData>>();
        InitByXML<JewelData>("XML/Config/All/jewel_config");
    }



    /// <summary>
    /// Registers the entry with the base class, then adds it to the available pool if flagged, and
    /// to its color group, creating the group on first use.
    /// </summary>
    protected override void AddData(ConfigData data)
    {
        base.AddData(data);
        JewelData jewelData = data as JewelData;
        if (jewelData.available)
        {
            list.Add(jewelData);
        }

        List<JewelData> configList = null;
        colorListDict.TryGetValue(jewelData.color, out configList);
        if (configList == null)
        {
            configList = new List<JewelData>();
            colorListDict.Add(jewelData.color, configList);
        }
        configList.Add(jewelData);

    }

    public JewelData GetData(string id)
    {
        ConfigData data = null;
        dataDict.TryGetValue(id, out data);
        // Gives null for an unknown id or for data that is not a JewelData.
        return data as JewelData;
    }
    public List<JewelData> GetDataList()
    {
        return list;
    }

    #region 镶嵌

    /// <summary>
    /// Three views of the same inlay objects: a list per item id, one entry per slot key, and a
    /// flat list in insertion order that SaveInlay writes out.
    /// </summary>
    Dictionary<long, List<JewelInlayData>> inlayDictByItem = new Dictionary<long, List<JewelInlayData>>();
    Dictionary<string, JewelInlayData> inlayDictByPosition = new Dictionary<string, JewelInlayData>();
    List<JewelInlayData> inlayList = new List<JewelInlayData>();
    /// <summary>
    /// Rebuilds the indexes from the saved JSON array, passing save false so loading does not
    /// rewrite what it just read.
    /// </summary>
    public void InitInlay()
    {
        inlayDictByItem.Clear();
        inlayDictByPosition.Clear();
        inlayList.Clear();
        string jsonStr = PlayerPrefsManager.GetString(InlaySaveKey());
        if (!StringUtil.Empty(jsonStr))
        {
            JsonData json = JsonMapper.ToObject(jsonStr);
            for (int i = 0; i < json.Count; i++)
            {
                AddInlay(json[i], false);
            }
        }
    }

    private string InlaySaveKey()
    {
        return "inlay_" + Session.myUserId + "_" + Session.myUserData.witchId;
    }

    public void AddInlay(JsonData json, bool save = true)
    {
        JewelInlayData data = new JewelInlayData();
        data.Init(json);
        // Entries with item id 0 or below are dropped.
        if (data.itemId > 0)
        {
            AddInlay(data, save);
        }
    }

    public void AddInlay(long itemId, JewelData.Sort sort, int position, bool save = true)
    {
        if(itemId == 0){
            return;
        }
        JewelInlayData data = new JewelInlayData();
        data.Init(itemId, sort, position);

        AddInlay(data, save);
    }

    /// <summary>
    /// Whatever occupies the same slot is removed first, without saving, so the position index
    /// never holds two entries for one key; then the entry joins all three indexes and is saved
    /// once if save is true.
    /// </summary>
    public void AddInlay(JewelInlayData data, bool save = true)
    {
        JewelInlayData oldData = GetInlayDataByPos(data.sort, data.position);
        // RemoveInlay accepts null, so an empty slot needs no check here.
        RemoveInlay(oldData, false);
        inlayDictByPosition.Add(data.GetPosKey(), data);
        inlayList.Add(data);

        List<JewelInlayData> list = GetInlayListByItemId(data.itemId);
        if (list == null)
        {
            list = new List<JewelInlayData>();
            inlayDictByItem.Add(data.itemId, list);
        }
        list.Add(data);

        if (save)
        {
            SaveInlay();
        }
    }

    public void RemoveInlay(JewelData.Sort sort, int position, bool save = true)
    {
        JewelInlayData data = GetInlayDataByPos(sort, position);
        RemoveInlay(data, save);
    }

    /// <summary>
    /// Null and absent entries pass through without change; with save true the current state is
    /// written even when nothing was removed. A per-item list stays in the dictionary after it
    /// empties.
    /// </summary>
    public void RemoveInlay(JewelInlayData data, bool save = true)
    {
        if (data != null)
        {
            inlayList.Remove(data);
            inlayDictByPosition.Remove(data.GetPosKey());
            List<JewelInlayData> list = GetInlayListByItemId(data.itemId);
            if (list != null)
            {
                list.Remove(data);
            }
        }

        if (save)
        {
            SaveInlay();
        }
    }

    private void SaveInlay()
    {
        JsonData json = JsonMapper.ToObject("[]");
        for (int i = 0; i < inlayList.Count; i++)
        {
            JewelInlayData item = inlayList[i];
            json.Add(item.ToJson());
        }

        PlayerPrefsManager.Set(InlaySaveKey(), json.ToJson());
    }

    public List<JewelInlayData> GetInlayListByItemId(long itemId)
    {
        List<JewelInlayData> list = null;
        inlayDictByItem.TryGetValue(itemId, out list);
        return list;
    }


    public JewelInlayData GetInlayDataByPos(JewelData.Sort sort, int position)
    {
        string key = JewelInlayData.GetPosKey(sort, position);
        JewelInlayData data = null;
        inlayDictByPosition.TryGetValue(key, out data);
        return data;
    }

    /// <summary>
    /// Returns the jewel definition for each inlay in list order, skipping item id 0, items the
    /// item manager no longer holds, and items with no jewel data; an item inlaid in two slots
    /// appears twice.
    /// </summary>
    public List<JewelData> GetInlayJewelDataList()
    {
        List<JewelData> dataList = new List<JewelData>();
        for (int i = 0; i < inlayList.Count; i++)
        {
            JewelInlayData jewelInlayData = inlayList[i];
            if (jewelInlayData.itemId == 0)
            {
                continue;
            }
            Item item = Session.itemManager.GetItem(jewelInlayData.itemId);
            if(item == null){
                continue;
            }
            JewelData data = item.GetJewelData();
            if (data == null)
            {
                continue;
            }
            dataList.Add(data);
        }

        return dataList;
    }
    #endregion

    #region 每日商店

    const string COIN1 = "coin1";
    const string COIN5 = "coin5";
    const string DIAMOND1 = "diamond1";
    const string DIAMOND5 = "diamond5";
    const string DIA1_TIME = "dia1_time";
    int coin1Count;
    int coin5Count;
    int diamond1Count;
    int diamond5Count;
    DateTime dia1Time;

    public void ResetBuy()
    {
        // Zeros the four counters; dia1Time keeps its value.
        coin1Count = 0;
        coin5Count = 0;
        diamond1Count = 0;
        diamond5Count = 0;
    }
    /// <summary>
    /// 解析JSON到相应的购买数据
    /// </summary>
    /// <param name="json"></param>
    public void ParseBuyJson(JsonData json)
    {
        // Each counter and the time are overwritten only when their key is present, so a partial
        // update keeps the other values.
        if (JsonUtil.ContainKey(json, COIN1))
        {
            this.coin1Count = JsonUtil.ToInt(json, COIN1);
        }

        if (JsonUtil.ContainKey(json, COIN5))
        {
            this.coin5Count = JsonUtil.ToInt(json, COIN5);
        }

        if (JsonUtil.ContainKey(json, DIAMOND1))
        {
            this.diamond1Count = JsonUtil.ToInt(json, DIAMOND1);
        }

        if (JsonUtil.ContainKey(json, DIAMOND5))
        {
            this.diamond5Count = JsonUtil.ToInt(json, DIAMOND5);
        }

        if (JsonUtil.ContainKey(json, DIA1_TIME))
        {
            // DateTime.Parse follows the current culture's format rules and throws on text it
            // cannot parse.
            dia1Time = DateTime.Parse(JsonUtil.ToString(json, DIA1_TIME));
        }

    }

    /// <summary>
    /// 获取商品购买次数
    /// </summary>
    /// <param name="shopData"></param>
    /// <returns></returns>
    public int GetBuyCount(ShopData shopData)
    {
        // Matches on shopData.extra; any other value counts as 0 purchases.
        if (shopData.extra.Equals(COIN1))
        {
            return coin1Count;
        }
        else if (shopData.extra.Equals(COIN5))
        {
            return coin5Count;
        }
        else if (shopData.extra.Equals(DIAMOND1))
        {
            return diamond1Count;
        }
        else if (shopData.extra.Equals(DIAMOND5))
        {
            return diamond5Count;
        }


        return 0;
    }

    public bool HasFree(ShopData shopData)
    {

        // Only the single diamond purchase has a free option.
        return shopData.extra.Equals(DIAMOND1);
    }

    public float GetNextFreeTime()
    {
        return GameTime.DateTimeOffset2Sec(dia1Time);
    }

    // 购买时获取宝珠列表
    public const string KEY_JEWEL_ID = "id";
    /// <summary>
    /// Draws one id for single purchases and five for the 5-packs, and returns an empty array for
    /// any other extra. purchasedCount is the position in the current cycle: single purchases
    /// continue from the stored counter modulo GOOD_INTERVAL, 5-packs start at 0, and each draw
    /// advances it by one.
    /// </summary>
    public JsonData GetChestItemIdJson(ShopData shopData)
    {
        int purchasedCount = 0;
        int count = 0;
        if (shopData.extra.Equals(COIN1))
        {
            purchasedCount = coin1Count % GOOD_INTERVAL;
            count = 1;

        }
        else if (shopData.extra.Equals(COIN5))
        {
            count = 5;

        }
        else if (shopData.extra.Equals(DIAMOND1))
        {
            purchasedCount = diamond1Count % GOOD_INTERVAL;
            count = 1;

        }
        else if (shopData.extra.Equals(DIAMOND5))
        {
            count = 5;
        }

        JsonData json = JsonMapper.ToObject("[]");
        while (json.Count < count)
        {
            int min = 1;
            int max = GOOD_INTERVAL - 1;
            // 达到购买次数，必定升阶,用寻宝币购买时，最小为2，钻石购买时，必中4,5级
            if (purchasedCount == GOOD_INTERVAL - 1)
            {
                if (shopData.extra.Equals(COIN1) || shopData.extra.Equals(COIN5))
                {
                    min = 2;
                }
                else if (shopData.extra.Equals(DIAMOND1) || shopData.extra.Equals(DIAMOND5))
                {
                    min = 4;
                    max = 5;
                }
            }

            // Each draw is independent, so the same jewel may appear more than once in one
            // purchase.
            JewelData data = GetRandomData(min, max);
            json.Add(data.id);
            purchasedCount++;
        }

        return json;
    }
    // 随机拿一个宝珠
    private JewelData GetRandomData(int minLevel, int maxLevel)
    {
        // Level bounds are inclusive on both ends; the choice among matching jewels is left to the
        // GetRandom extension.
        List<JewelData> remainList = new List<JewelData>();
        for (int i = 0; i < list.Count; i++)
        {
            JewelData data = list[i];
            if (data.level >= minLevel && data.level <= maxLevel)
            {
                remainList.Add(data);
            }
        }

        return remainList.GetRandom();
    }


    #endregion

}
