/*
 * Loads an XML table from Resources into a dictionary keyed by the string id. Each subclass calls
 * InitByXML with its row type, then reads dataDict or keeps extra indexes by overriding AddData.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 配置管理：加载 &lt;data&gt;&lt;item .../&gt;&lt;/data&gt; 格式的 XML
/// </summary>
public class ConfigManager
{
    protected Dictionary<string, ConfigData> dataDict = new Dictionary<string, ConfigData>();

    public virtual void InitByXML<T>(string xmlPath) where T : ConfigData, new()
    {
        // Clearing first means a repeated load replaces the held rows instead of merging with
        // them.
        dataDict.Clear();

        TextAsset textAsset = (TextAsset)Resources.Load(xmlPath);
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(textAsset.text);
        XmlNode dataNode = xmlDoc.SelectSingleNode("data");
        XmlNodeList nodeList = dataNode.SelectNodes("item");

        for (int i = 0; i < nodeList.Count; i++)
        {
            T data = new T();
            data.Init((XmlElement)nodeList[i]);
            AddData(data);
        }
    }

    /// <summary>
    /// The first row with a given id wins. Later duplicates are dropped and only reported through
    /// Debuger, which prints nothing unless EnableLog is set.
    /// </summary>
    protected virtual void AddData(ConfigData data)
    {
        if (!dataDict.ContainsKey(data.id))
        {
            dataDict.Add(data.id, data);
        }
        else
        {
            Debuger.LogError(data.GetType() + " : " + data.id + " has duplicate");
        }
    }
}
