/*
 * Manages up to four card show slots on a 2x2 grid. Awake uses the existing children and clones
 * the first child until there are four. AttemptShow takes a random hidden slot, places it on the
 * grid by its sibling index and starts its show animation, each time a little faster. Slots return
 * through OnItemHidden, and IsShowing reports whether any slot is still out.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CardShowContainer : MonoBehaviour {
    /// <summary>
    /// Slot offsets, indexed by each slot's sibling index.
    /// </summary>
    private Vector2[] posArr = new Vector2[4]
    {
        new Vector2(-195, 150),
        new Vector2(195, 150),
        new Vector2(-195, -150),
        new Vector2(195, -150)
    };

    private List<CardShowItem> itemHiddenList;
    private float speed;
    /// <summary>
    /// Each show raises the next animation speed by this step; after ResetItemSpeed the cards play
    /// at 1.0, 1.1, 1.2 and so on.
    /// </summary>
    private float accSpeed = 0.1f;

    void Awake()
    {
        itemHiddenList = new List<CardShowItem>();
        // The first child is the clone template, so the container needs at least one child.
        GameObject cardItemPrefab = transform.GetChild(0).gameObject;
        for (int i = 0; i < posArr.Length; i++)
        {
            CardShowItem cardShowItem;
            if (i < transform.childCount)
            {
                cardShowItem = transform.GetChild(i).GetComponent<CardShowItem>();
            }
            else
            {
                cardShowItem = Instantiate(cardItemPrefab).GetComponent<CardShowItem>();
                // Clones are added under this transform, so their sibling indices continue after
                // the existing children.
                PopUpManager.AddToCanvas(cardShowItem.gameObject, transform);
            }
            cardShowItem.container = this;
            itemHiddenList.Add(cardShowItem);
        }
    }

    public void ResetItemSpeed()
    {
        for(int i = 0; i < itemHiddenList.Count; ++i)
        {
            itemHiddenList[i].animator.speed = 1;
        }
        speed = 1;
    }

    public void OnItemHidden(CardShowItem item)
    {
        itemHiddenList.Add(item);
    }

    public bool AttemptShow(CardInfo cardInfo)
    {
        if(itemHiddenList.Count > 0)
        {
            // Returns false when all four slots are already showing, so the caller can retry
            // later.
            CardShowItem item = itemHiddenList.RemoveRandom();
            item.cardBig.Init(cardInfo);
            (item.transform as RectTransform).anchoredPosition = posArr[item.transform.GetSiblingIndex()];
            item.Show();
            item.animator.speed = speed;
            speed += accSpeed;
            return true;
        }
        return false;
    }

    public bool IsShowing()
    {
        // True while at least one slot is out of the hidden pool.
        return (itemHiddenList.Count != posArr.Length);
    }
}
