/*
 * One skill row. Init reads the localized name and description, the crystal cost both as written
 * and as a number, three buff gen strings, and two enums decoded through GetEnum.
 */
using System.Xml;

/// <summary>
/// 技能配置
/// </summary>
public class SkillData : ConfigData
{
    public enum SelectTile
    {
        YES,
        NO,
    }

    public enum Sort
    {
        Crystal,        // 增添魔力
        MoreAction,     // 增添AP
        Attack,         // 攻击对方卡片
        Flip,           // 翻开背面的卡片
    }

    /// <summary>
    /// A crystalStr equal to this marks a cost the player picks. Skill then spends the chosen
    /// amount instead of the number parsed into crystal.
    /// </summary>
    public const string SELECT_CRYSTAL = "X";

    public ConfigWord name;
    public ConfigWord desc;
    public int crystal;
    public string crystalStr;       // 消耗，"X" 为由玩家选择
    public string buffGen;
    public string buffGenWitch;
    public string buffGenGuild;
    public SelectTile selectTile;
    public Sort sort;

    public override void Init(XmlElement xml)
    {
        id = xml.GetAttribute("id");
        name = new ConfigWord("name", xml);
        desc = new ConfigWord("desc", xml);
        crystalStr = xml.GetAttribute("crystal");
        crystal = StringUtil.ToInt(crystalStr);
        buffGen = xml.GetAttribute("buff_gen");
        buffGenWitch = xml.GetAttribute("buff_gen_witch");
        buffGenGuild = xml.GetAttribute("buff_gen_guild");
        // Both enums are decoded by code, so their members' order must match the codes written in
        // skill_config.
        selectTile = GetEnum<SelectTile>(xml, "select_tile");
        sort = GetEnum<Sort>(xml, "sort");
    }
}
