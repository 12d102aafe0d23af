/*
 * Wraps a card id with its CardData; hp, atk and attack cost read straight through to that data.
 */
using UnityEngine;

public class CardInfo
{
	public int tileIndex;

	string m_ID;
	CardData m_CardData;

	bool m_Selected;

	/// <summary>
	/// An unknown id is logged and leaves cardData null, so callers must check it before reading
	/// hp, atk or atkCrystal.
	/// </summary>
	public CardInfo(string id)
	{
		m_ID = id;
		m_CardData = ConfigHelper.GetManager<CardConfigManager>().GetData(id);
		if (m_CardData == null)
		{
			Debuger.LogError("empty data " + id);
		}
	}

	public CardInfo(CardData data)
	{
		m_ID = data.id;
		m_CardData = data;
	}

	public string id
	{
		get
		{
			return m_ID;
		}
	}

	public CardData cardData
	{
		get
		{
			return m_CardData;
		}
	}

	public int hp
	{
		get
		{
			return m_CardData.hp;
		}
	}

	public int atk
	{
		get
		{
			return m_CardData.atk;
		}
	}

	public int atkCrystal
	{
		get
		{
			return cardData.crystal;
		}
	}
}
