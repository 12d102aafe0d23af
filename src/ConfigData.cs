/*
 * Base for one config row. Init reads only the id attribute, and subclasses override it to read
 * their own attributes through GetInt and GetEnum.
 */
using System.Xml;

/// <summary>
/// 配置数据：XML 中的一行 &lt;item&gt;
/// </summary>
public class ConfigData
{
    public string id;

    public virtual void Init(XmlElement xml)
    {
        id = xml.GetAttribute("id");
    }

    protected int GetInt(XmlElement xml, string attr)
    {
        return StringUtil.ToInt(xml.GetAttribute(attr));
    }

    // 枚举属性保存成员的位置
    protected T GetEnum<T>(XmlElement xml, string attr)
    {
        return EnumHelper.GetEnumByCode<T>(GetInt(xml, attr));
    }
}
