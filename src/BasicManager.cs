/*
 * Reads a basic_config XML resource of id and factor pairs into a dictionary keyed by BasicType,
 * and GetFactor looks values up from it. Each integer id is turned into the enum through
 * EnumHelper. A duplicate id is logged and the first value is kept. A type with no entry gives 0.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class BasicManager : ConfigManager {
	private Dictionary<BasicType, float> basicDict;

	public BasicManager() {
		basicDict = new Dictionary<BasicType, float>();

		InitByXML<ConfigData>("XML/Config/All/basic_config");
	}

	/// <summary>
	/// Clearing the dictionary first lets a repeated load replace the old values instead of logging
	/// every entry as a duplicate.
	/// </summary>
	public override void InitByXML<T>(string xmlPath) {
		basicDict.Clear();

		TextAsset textAsset = (TextAsset)Resources.Load(xmlPath);
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(textAsset.text);
		XmlNode dataNode = xmlDoc.SelectSingleNode("data");
		XmlNodeList nodeList = dataNode.SelectNodes("item");

		for(int i = 0; i < nodeList.Count; i++) {
			XmlElement xml = (XmlElement)nodeList[i];

			var id = StringUtil.ToInt(xml.GetAttribute("id"));
			var factor = StringUtil.ToFloat(xml.GetAttribute("factor"));
			var basicType = EnumHelper.GetEnumByCode<BasicManager.BasicType>(id);

			if(!basicDict.ContainsKey(basicType)) {
				basicDict.Add(basicType, factor);
			} else {
				Debuger.LogError(typeof(T) + " : " + basicType + " has duplicate");
			}
		}
	}

	/// <summary>
	/// TryGetValue leaves factor at 0 for a missing type, so an unconfigured factor reads as zero.
	/// </summary>
	public float GetFactor(BasicType type) {
		var factor = 0f;
		basicDict.TryGetValue(type, out factor);
		return factor;
	}

	public enum BasicType {
		MagicCrystal,	// MC公式
		MagicPower,		// 角色魔力
		CardHp,			// 卡片血量
		CardAtk,		// 卡片攻擊力
		ImprintAtk,
	}
}
