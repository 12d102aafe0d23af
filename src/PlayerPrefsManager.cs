/*
 * Wraps Unity PlayerPrefs with keys built as title + "_" + label or id, so ("hero", 3) and
 * ("hero", "3") address the same entry, "hero_3".
 */
using System;
using UnityEngine;


#pragma warning disable 282

public class PlayerPrefsManager
{
	public PlayerPrefsManager()
	{
	}

	public static void Set(string title, string label, object value)
	{
		string key = title + "_" + label;
		Set(key, value);
	}

	public static void Set(string title, int id, object value)
	{
		string key = title + "_" + id;
		Set(key, value);
	}

	public static void Set(string key, object value)
	{
		// Only values whose exact type is int, float or string are stored; any other type is
		// ignored without notice, and a null value throws on GetType.
		if (value.GetType().Equals(typeof(int)))
		{
			PlayerPrefs.SetInt(key, (int)value);
		}
		else if (value.GetType().Equals(typeof(float)))
		{
			PlayerPrefs.SetFloat(key, (float)value);
		}
		else if (value.GetType().Equals(typeof(string)))
		{
			PlayerPrefs.SetString(key, (string)value);
		}
	}

	public static int GetInt(string title, string id)
	{
		string key = title + "_" + id;
		return GetInt(key);
	}
	public static int GetInt(string key)
	{
		// PlayerPrefs returns its default (0, 0f or an empty string) for an absent key, so HasKey
		// is needed to tell a missing entry from a stored zero.
		return PlayerPrefs.GetInt(key);
	}


	public static float GetFloat(string title, string id)
	{
		string key = title + "_" + id;
		return GetFloat(key);
	}
	public static float GetFloat(string key)
	{
		return PlayerPrefs.GetFloat(key);
	}

	public static string GetString(string title, string id)
	{
		string key = title + "_" + id;
		return GetString(key);
	}
	public static string GetString(string key)
	{
		return PlayerPrefs.GetString(key);
	}

	public static bool HasKey(string title, string label)
	{
		string key = title + "_" + label;
		return HasKey(key);
	}
	public static bool HasKey(string title, int id)
	{
		string key = title + "_" + id;
		return HasKey(key);
	}

	public static bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	public static void DeleteKey(string key)
	{
		PlayerPrefs.DeleteKey(key);
	}

	public static void DeleteAll()
	{
		PlayerPrefs.DeleteAll();
	}
}

#pragma warning restore 282
