/// <summary>
/// 宝箱中的一项掉落
/// </summary>
public class ChestItemData
{
    public string itemId;           // "all" 为随机基础卡
    public Item.ItemType itemType;
    public int rate;                // 千分比
}
