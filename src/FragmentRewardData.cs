/*
 * Card fragment reward built from one "items" entry. The entry is parsed for the card id and its
 * new fragment total, and the count runs from the fragments already owned, or 0, up to that total.
 * Progress is shown against the fragments needed to compose a card, capped at a full bar. The item
 * json is stored into the item manager only when the count finishes.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;
public class FragmentRewardData : RewardData
{
    
    private JsonData itemJson;
    public FragmentRewardData(JsonData json)
        : base(RewardData.ItemType.Fragment,null, 0)
    {
        itemJson = json;

        Item item = new Item();
        item.Init(json);

        this.id = item.itemId;
        this.num = item.num;
        Item existItem = Session.itemManager.GetItem(Item.ItemType.Fragment, item.itemId);
        // The start is read from the item manager before SetItem runs, so it is the count from
        // before the reward.
        current = origin = existItem != null ? existItem.num : 0;
        target = num;
        step = Mathf.CeilToInt((target - origin) / (float)DIVIDE);
        step = Mathf.Max(step, 1);
    }

    public override string GetName()
    {
        CardData cardData = ConfigHelper.GetManager<CardConfigManager>().GetData(id);
        return cardData.name.GetValue() + Language.GetStr("Public", "fragment");
    }

    public override Sprite GetIcon()
    {
        CardData cardData = ConfigHelper.GetManager<CardConfigManager>().GetData(id);
        return cardData.GetCharSprite();
    }

    public override Sprite GetIconBg()
    {
        CardData cardData = ConfigHelper.GetManager<CardConfigManager>().GetData(id);
        return cardData.GetBgSprite();
    }

    public override void UpdateProgress(Text nameTxt, Text progressTxt, Image barImg)
    {
        int needFragment = Session.itemManager.GetComposeFragmentNeed();
        // For example, 15 owned against 10 needed gives 1.5, which is capped to a full bar while
        // the text still reads "15/10".
        float percent = (float)current / needFragment;
        percent = Mathf.Min(percent, 1);
        progressTxt.text = current.ToString() + "/" + needFragment;
        barImg.fillAmount = percent;        
    }


    public override bool NextStep()
    {
        bool ret = base.NextStep();
        if (ret)
        {
            // The item manager is updated only once the count reaches its target.
            Session.itemManager.SetItem(itemJson);
        }
        return ret;
    }
}
