/*
 * Parses a chest's drop string into ChestItemData entries once, in the constructor, and each
 * GetItemList call returns that same list.
 */
using System.Collections.Generic;

/// <summary>
/// 宝箱：掉落列表，格式 "类型,物品ID,千分比|..."，类型为 Item.ItemType 的位置
/// </summary>
public class ChestData
{
    private List<ChestItemData> itemList = new List<ChestItemData>();

    public ChestData(string items)
    {
        string[] itemArr = items.Split('|');
        for (int i = 0; i < itemArr.Length; i++)
        {
            // Each entry needs at least three comma fields, so "2,100,250" gives the type with
            // code 2, item id "100" and a rate of 250 per thousand.
            string[] fields = itemArr[i].Split(',');
            ChestItemData itemData = new ChestItemData();
            itemData.itemType = EnumHelper.GetEnumByCode<Item.ItemType>(StringUtil.ToInt(fields[0]));
            itemData.itemId = fields[1];
            itemData.rate = StringUtil.ToInt(fields[2]);
            itemList.Add(itemData);
        }
    }

    public List<ChestItemData> GetItemList()
    {
        return itemList;
    }
}
