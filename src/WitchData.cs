/*
 * Reads one witch's id and its name and title words from a config XML element; GetHead loads the
 * head sprite from Resources by that id on each call and gives null if there is no such sprite.
 */
using System.Xml;
using UnityEngine;

/// <summary>
/// 魔女（英雄）配置
/// </summary>
public class WitchData : ConfigData
{
    public ConfigWord name;
    public ConfigWord title;

    public override void Init(XmlElement xml)
    {
        id = xml.GetAttribute("id");
        name = new ConfigWord("name", xml);
        title = new ConfigWord("title", xml);
    }

    public string GetName()
    {
        return name.GetValue();
    }

    public string GetTitle()
    {
        return title.GetValue();
    }

    public Sprite GetHead()
    {
        return Resources.Load<Sprite>("Textures/WitchHead/" + id);
    }
}
