/*
 * Plays back a list of rewards as a chest opening. Show displays the closed chest, and playback
 * starts only once the show transition has finished and SetDataList has supplied a list, whichever
 * happens last. Each reward is shown by SetData, then counted up through repeated ItemIncreaseTick
 * calls, and moves to the next on a click or a pending click. After the last reward, the
 * ItemLayout animation reveals the full ListView, and a further click closes and destroys the
 * panel. The state field decides what OnClick does.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class ChestOpenPanel : Panel
{
    public enum State
    {
        PanelShow,
        ItemShow,
        ItemIncrease,
        ItemIncreaseDone,
        ItemLayout,
        ItemLayoutDone,
        PanelClose
    }


    public Animator animator;
    public Image chestCloseImg;
    public Image chestOpenImg;
    public Image itemIcon;
    public Image itemIconBg;
    public Text itemProgressTxt;
    public Image itemProgressImg;

    public Text itemNameTxt;
    public ListView listView;

    public Color coinBarColor;
    public Color expBarColor;
    public Color fragmentBarColor;

    private List<RewardData> list;

    /// <summary>
    /// Position of the reward being shown; it equals list.Count once the layout starts.
    /// </summary>
    private int index;

    private RewardData currentData;
    private int step;
    /// <summary>
    /// A click made during the count-up; the item then advances as soon as its count finishes.
    /// </summary>
    private bool nextItemClicked;
    private State state;


    void Awake()
    {
        Shown.AddListener(ShowComplete);
        Closed.AddListener(CloseComplete);
        listView.getItemCountDelegate = getItemCountDelegate;
        listView.itemRendererForPositionDelegate = itemRendererForPositionDelegate;
    }

    public override void Show()
    {
        base.Show();
        chestCloseImg.gameObject.SetActive(true);
        chestOpenImg.gameObject.SetActive(false);
        state = State.PanelShow;
    }

    void ShowComplete()
    {
        CheckItemShow();
    }

    public void SetDataList(List<RewardData> list)
    {
        this.list = list;
        listView.Reload();
        CheckItemShow();
    }

    private void SetData(int index)
    {
        this.index = index;
        // Past the last reward, the panel switches to the layout animation instead of showing
        // another item.
        if (index >= list.Count)
        {
            state = State.ItemLayout;
            animator.Play("ItemLayout", 0, 0);
            return;
        }
        currentData = list[index];
        animator.Play("ItemShow", 0, 0);
        itemIcon.sprite = currentData.GetIcon();
        itemIconBg.sprite = currentData.GetIconBg();
        itemIconBg.enabled = (itemIconBg.sprite != null);
        itemNameTxt.text = currentData.GetName();
        currentData.UpdateProgress(itemNameTxt, itemProgressTxt, itemProgressImg);
        switch (currentData.itemType)
        {
            case RewardData.ItemType.Coin:
            // Jewel rewards share the coin bar colour.
            case RewardData.ItemType.Jewel:
                itemProgressImg.color = coinBarColor;
                break;
            case RewardData.ItemType.Exp:
                itemProgressImg.color = expBarColor;
                break;
            case RewardData.ItemType.Fragment:
                itemProgressImg.color = fragmentBarColor;
                break;
        }
        nextItemClicked = false;
        state = State.ItemShow;
    }

    void CheckItemShow()
    {

        // Both conditions are needed because SetDataList may arrive before or after the show
        // transition ends.
        if (IsShown() && list != null)
        {
            chestCloseImg.gameObject.SetActive(false);
            chestOpenImg.gameObject.SetActive(true);
            SetData(0);
        }
    }

    public void ItemShowComplete()
    {
        state = State.ItemIncrease;
        animator.Play("ItemBounce", 0, 0);
    }

    public void ItemIncreaseTick()
    { 
        // NextStep returns true once the reward reaches its target; until then the bounce replays.
        bool isNext = currentData.NextStep();
        currentData.UpdateProgress(itemNameTxt, itemProgressTxt, itemProgressImg);
        if (isNext)
        {
            if (currentData is ExpRewardData)
            {
                ExpRewardData expRewardData = currentData as ExpRewardData;
                if (expRewardData.IsLevelUp())
                {
                    // On a level-up, the next item waits for the LevelUpPanel callback instead of
                    // a click.
                    LevelUpPanel.Create(expRewardData.GetOldLevel(), expRewardData.GetNewLevel(), delegate ()
                        {
                            SetData(index + 1);
                        });
                    return;
                }
            }
            if (nextItemClicked)
            {
                SetData(index + 1);
            }
            else
            {
                state = State.ItemIncreaseDone;
            }

        }
        else
        {
            animator.Play("ItemBounce", 0, 0);
        }
    }


    public void ItemLayoutShown()
    {
        state = State.ItemLayoutDone;
    }



    int getItemCountDelegate()
    {
        return list.Count;
    }

    ItemRenderer itemRendererForPositionDelegate(int position)
    {
        ChestItemRenderer item = listView.CreateItemRenderer(string.Empty) as ChestItemRenderer;
        item.data = list[position];
        return item;
    }

    public void OnClick()
    {
        // Clicks in any other state are ignored.
        switch (state)
        {
            case State.ItemIncrease:
                nextItemClicked = true;
                break;
            case State.ItemIncreaseDone:
                SetData(index + 1);
                break;
            case State.ItemLayoutDone:
                Close();
                break;
        }
    }

    void CloseComplete()
    {
        // Listeners are removed before the object is destroyed.
        Closed.RemoveAllListeners();
        Shown.RemoveAllListeners();
        Destroy(gameObject);
    }

    public static ChestOpenPanel Create()
    {
        ChestOpenPanel chestOpenPanel = GameObjectPool.Instantiate<ChestOpenPanel>("Prefabs/UI/ChestOpenPanel");
        PopUpManager.AddToCanvas(chestOpenPanel.gameObject);
        chestOpenPanel.Show();
        return chestOpenPanel;
    }
}
