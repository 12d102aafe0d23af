/*
 * Models inventory items read from JSON and the config data behind them. Item.Init reads the id,
 * type, item id and count, then resolves data by type. Jewels come from the jewel manager, while
 * cards and fragments wrap card config entries. Name, description and icon are passed through to
 * that data, falling back to empty text or null when there is none, as for Physical items.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

/// <summary>
/// Item data for a whole card, with its name and description taken from the card config.
/// </summary>
public class CardItemData : ItemData
{
	public CardData cardData;

	public CardItemData(CardData cardData)
	{
		this.cardData = cardData;
	}

	public override string GetName()
	{
		return cardData.name.GetValue();
	}

	public override string GetDesc()
	{
		return cardData.desc.GetValue();
	}
}

/// <summary>
/// Item data for a card fragment, showing the same card config text as the card itself.
/// </summary>
public class FragmentData : ItemData
{
	public CardData cardData;
	public FragmentData(CardData cardData)
	{
		this.cardData = cardData;
	}

	public override string GetName()
	{
		return cardData.name.GetValue();
	}

	public override string GetDesc()
	{
		return cardData.desc.GetValue();
	}
}

public class Item
{
    public enum ItemType
    {
		Card,
        Fragment,
        Jewel,
        Physical,
    }
	private long _id;
	private ItemType _itemType;
	private string _itemId;
	private int _num;

	private ItemData itemData;

	public Item()
	{
	}

	public void Init(JsonData json)
	{
		_id = JsonUtil.ToLong(json, "id");
		_itemType = GetItemType(json);
		_itemId = JsonUtil.ToString(json, "item_id");
		_num = JsonUtil.ToInt(json, "num");

        // Physical items, and any other type, leave itemData null.
        switch (_itemType)
		{
            case ItemType.Jewel:
    			itemData = ConfigHelper.GetManager<JewelManager> ().GetData(_itemId);
    			break;
            case ItemType.Card:
                itemData = new CardItemData(ConfigHelper.GetManager<CardConfigManager> ().GetData(_itemId));
                break;
            case ItemType.Fragment:
                itemData = new FragmentData(ConfigHelper.GetManager<CardConfigManager> ().GetData(_itemId));
                break;
        }

	}

	public long id
	{
		get
		{
			return _id;
		}
	}

	public ItemType itemType
	{
		get
		{
			return _itemType;
		}
	}

	public string itemId
	{
		get
		{
			return _itemId;
		}
	}

	public int num
	{
		get
		{
			return _num;
		}

		set
		{
			_num = value;
		}
	}

	public string GetName()
	{
		if (itemData != null)
		{
			return itemData.GetName();
		}
		return string.Empty;
	}

	public string GetDesc()
	{
		if (itemData != null)
		{
			return itemData.GetDesc();
		}
		return string.Empty;
	}

	public Sprite GetIcon()
	{
		if (itemData != null)
		{
			return itemData.GetIcon();
		}
		return null;
	}
	
	/// <summary>
	/// Meant for Card items only, since only they hold CardItemData.
	/// </summary>
	public CardData GetCardData()
	{
		return (itemData as CardItemData).cardData;
	}

	public JewelData GetJewelData()
	{
        // Returns null for items that are not jewels.
        return itemData as JewelData;
	}

	public List<JewelInlayData> GetInlayDataList()
	{
		// Looks up inlay data by this item's numeric id, not by its item id string.
		return ConfigHelper.GetManager<JewelManager> ().GetInlayListByItemId (id);
	}
    
    /// <summary>
	/// Tests whether sort is exists, return true when exists.
    /// </summary>
    /// <param name="sort">Sort.</param>
    public bool ContainSort(JewelData.Sort sort)
    {
		return GetJewelData().ContainSort(sort);
    }

	public FragmentData GetFragmentData()
	{
		return itemData as FragmentData;
	}

	public static ItemType GetItemType(JsonData json)
	{
		// Maps the numeric type code in the JSON to ItemType through EnumHelper.
		return EnumHelper.GetEnumByCode<ItemType> (JsonUtil.ToInt (json, "type"));
	}
}

/// <summary>
/// Base item data whose defaults give empty text and no icon.
/// </summary>
public class ItemData : ConfigData
{
	public ItemData()
	{
	}

	virtual public string GetName()
	{
		return string.Empty;
	}

	virtual public string GetDesc()
	{
		return string.Empty;
	}

	virtual public Sprite GetIcon()
	{
		return null;
	}
}
