/*
 * Holds one localized text entry read from the attributes of an XML element, storing one string
 * per listed language and returning the string for the current or a given language.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;


#pragma warning disable 282

public class ConfigWord
{
    private Dictionary<string, string> dict;
    private static SystemLanguage[] languages = new SystemLanguage[] {
        SystemLanguage.Chinese ,
    };

    public ConfigWord(string key ,XmlElement xml)
    {
        dict = new Dictionary<string, string>();
        Set(key , xml);
    }

    public void Set(string key, XmlElement xml)
    {
        dict.Clear();
        for (int i = 0 ;i< languages.Length ;i++)
        {
            string lan = languages[i].ToString().ToLowerInvariant();
            // For key "name" and Chinese this looks up the attribute "name_chinese"; a language
            // missing from the array or from the element is not stored.
            string newKey = key + "_" + lan;
            if (xml.HasAttribute(newKey))
            {
                dict.Add(lan, xml.GetAttribute(newKey));
            }
        }
    }

    public string GetValue()
    {
        return GetValue(Language.GetCurrentLanguage());
    }

    public string GetValue(SystemLanguage lan)
    {
        string strLan = lan.ToString().ToLowerInvariant();
        string value = null;
        dict.TryGetValue(strLan, out value);
        // A language with no stored text yields an empty string rather than null.
        return ( value == null ? string.Empty : value );
    }

}

#pragma warning restore 282
