/*
 * Loads card definitions from the card XML config and, beside the base id lookup, groups them by
 * sort so chest rewards can be drawn from the Basic group.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Card config manager.
/// </summary>
public class CardConfigManager : ConfigManager
{
	Dictionary<CardData.Sort, List<CardData>> dataBySortDict;
	public CardConfigManager()
	{
		dataBySortDict = new Dictionary<CardData.Sort, List<CardData>>();

		InitByXML<CardData>("XML/Config/All/card_config");
	}

	/// <summary>
	/// Clearing the sort index before the base load keeps a reload from listing each card twice.
	/// </summary>
	public override void InitByXML<T>(string xmlPath)
	{
		dataBySortDict.Clear();
		base.InitByXML<T>(xmlPath);
	}


	protected override void AddData(ConfigData data)
	{
		base.AddData(data);

		CardData cardData = data as CardData;
		List<CardData> list = null;
		// Lists are created per sort on first use, so GetCardListBySort returns null for a sort no
		// card has.
		if (!dataBySortDict.TryGetValue(cardData.sort, out list))
		{
			list = new List<CardData>();
			dataBySortDict.Add(cardData.sort, list);
		}
		list.Add(cardData);
	}

	public CardData GetData(string id)
	{
		ConfigData data = null;
		dataDict.TryGetValue(id, out data);
		return data as CardData;
	}

	public List<CardData> GetCardListBySort(CardData.Sort sort)
	{
		List<CardData> cardList = null;
		dataBySortDict.TryGetValue(sort, out cardList);
		return cardList;
	}

	/// <summary>
	/// "all" draws a random Basic card, redrawing while the pick is excluded and some Basic card is
	/// still allowed; if every one is excluded, the last draw is returned anyway. Other ids pass
	/// through unchanged.
	/// </summary>
	public string GetChestItemId(string id, List<string> exceptList)
	{
		if (id.Equals("all"))
		{
			List<CardData> cardList = GetCardListBySort(CardData.Sort.Basic);
			string newId = cardList.GetRandom().id;
			while (exceptList.Contains(newId) && cardList.Exists(c => !exceptList.Contains(c.id)))
			{
				newId = cardList.GetRandom().id;
			}
			return newId; 
		}
		return id;
	}
}
