/*
 * Loads UI strings from the word_config XML resource, keyed by title and label, for one chosen
 * language. Init runs when called directly or on the first lookup; after that, GetStr serves the
 * strings and GetCurrentLanguage reports the chosen language.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;


#pragma warning disable 282

public class Language
{
	private static Dictionary<string, string> lanDict = new Dictionary<string, string>();
	private static SystemLanguage currentLan;
	private static bool initialized;


	public static void Init(SystemLanguage lan)
	{
		Debuger.Log("Init Language " + lan.ToString());
		currentLan = lan;
		// The flag is set before loading, so if the resource is missing the table stays empty and
		// later lookups do not retry Init.
		initialized = true;
		//加载语言
		TextAsset ta = (TextAsset)Resources.Load("XML/Config/All/word_config");
		if (ta == null) { return; }
		lanDict.Clear();
		XmlDocument document = new XmlDocument();
		document.LoadXml(ta.text);
		XmlNode data = document.SelectSingleNode("data");
		XmlNodeList itemList = data.SelectNodes("item");
		for (int i = 0; i < itemList.Count; i++)
		{
			XmlElement element = (itemList[i] as XmlElement);
			string page = element.GetAttribute("title");
			string id = element.GetAttribute("label");
			// The language column is read by the enum name as written, such as the attribute
			// "Chinese", unlike ConfigWord's lowercase suffix.
			string context = element.GetAttribute(lan.ToString());
			string key = page + "_" + id;
			// When title_label keys repeat, the first entry is kept and later ones are only
			// logged.
			if (lanDict.ContainsKey(key))
			{
				Debuger.LogError("Language duplicate " + key);
			}
			else
			{
				lanDict.Add(key, context);
			}
		}
	}

	private static SystemLanguage GetSystemLanguage()
	{
		if (Application.systemLanguage == SystemLanguage.Chinese ||
			Application.systemLanguage == SystemLanguage.ChineseSimplified)
		{
			return SystemLanguage.Chinese;
		}
		else
		{
			return SystemLanguage.Chinese;
		}
	}

	public static SystemLanguage GetCurrentLanguage()
	{
		if (!initialized)
		{
			Init(GetSystemLanguage());
		}
		return currentLan;
	}

	public static string GetStr(string page, string id)
	{
		if (!initialized)
		{
			Init(GetSystemLanguage());
		}
		string key = page + "_" + id;
		if (lanDict.ContainsKey(key))
		{
			string result = lanDict[key];
			// Turns the two-character sequence backslash-n stored in the XML into a real line
			// break.
			result = result.Replace(@"\n", "\n");
			return result;
		}
		else
		{
			// A missing entry comes back as "[page:id]", so the gap shows on screen.
			string result = "[" + page + ":" + id + "]";
			Debuger.LogError("Can not find language : " + result);
			return result;
		}
	}
}

#pragma warning restore 282
