/*
 * One map level row. Init splits the card lists on commas and turns the drop string into a
 * ChestData, and the getters return those parsed values.
 */
using System.Collections.Generic;
using System.Xml;
using LitJson;

/// <summary>
/// 关卡配置
/// </summary>
public class MapLevel : ConfigData
{
    private int root;
    private string guild;
    private List<string> cardList;
    private List<string> neutralList;
    private int hpLimit;
    private ChestData drop;

    public override void Init(XmlElement xml)
    {
        // Sets id here instead of calling base.Init.
        id = xml.GetAttribute("id");
        root = GetInt(xml, "root");
        guild = xml.GetAttribute("guild");
        // An empty or missing cards or neutrals attribute still gives a list holding one empty
        // string.
        cardList = new List<string>(xml.GetAttribute("cards").Split(','));
        neutralList = new List<string>(xml.GetAttribute("neutrals").Split(','));
        hpLimit = GetInt(xml, "hp_limit");
        drop = new ChestData(xml.GetAttribute("drop"));
    }

    public int GetId()
    {
        return StringUtil.ToInt(id);
    }

    public int GetRootId()
    {
        return root;
    }

    public string GetGuildId()
    {
        return guild;
    }

    // 敌方卡片，最多 10 张
    public List<string> GetCardList()
    {
        return cardList;
    }

    // 中立卡片，最多 5 张
    public List<string> GetNeutralList()
    {
        return neutralList;
    }

    public int GetHpLimit()
    {
        return hpLimit;
    }

    /// <summary>
    /// Builds the drop JSON from the parsed chest table through ItemManager on every call.
    /// </summary>
    public JsonData GetDrop()
    {
        return ItemManager.GetChestItemJson(drop);
    }
}
