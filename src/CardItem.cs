/*
 * Counts how many copies of a card remain selectable, from the owned item record and the current
 * selection.
 */
using UnityEngine;

/// <summary>
/// Card item.
/// </summary>
public class CardItem
{
	public GameEvent CountChanged = new GameEvent();

	CardData _data;

	public CardItem(CardData data)
	{
		_data = data;
	}

	public CardData data
	{
		get
		{
			return _data;
		}
	}

	public Item item;

	public int selectCount = 0;

	/// <summary>
	/// One copy counts even without a record: 2 owned plus 1 minus 1 selected gives 2; no record
	/// with 1 selected gives 0.
	/// </summary>
	public int count
	{
		get
		{
			Item record = Session.itemManager.GetItem(Item.ItemType.Card, data.id);
			if (record == null)
			{
				return 1 - selectCount;
			}
			else
			{
				return record.num + 1 - selectCount;
			}
		}
	}
}
