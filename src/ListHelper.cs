/*
 * Fills a container with rows cloned from a template ItemRenderer and reuses existing children
 * instead of destroying them. FillList hands data to the children in order and hides the surplus.
 * AddToList adds one row at the end or the front, and recycles an existing row once the limit is
 * reached. Remove hides the row holding a given value and moves it to the end. AddToScrollChatList
 * recycles the first child when it is inactive or the limit is reached.
 */
using UnityEngine;
using System.Collections.Generic;

public class ListHelper {
    public enum Order
    {
        ASC,
        DESC
    }

    public static void FillList<T>(Transform container, List<T> list, ItemRenderer itemRenderer, int limit = int.MaxValue, Order order = Order.ASC)
    {
        int num = 0;
        if (list != null) {
            for (int i = 0; i < list.Count; i++) {
                // Existing children are reused in index order, and new rows are created only when
                // the list is longer: with 3 children and 5 items, 3 rows are reused and 2 are
                // added; with 2 items, child 2 is hidden.
                if (i < container.childCount) {
                    ItemRenderer renderer = container.GetChild(i).GetComponent<ItemRenderer>();
                    renderer.gameObject.SetActive(true);
                    renderer.data = list[i];
                    // DESC moves each reused row to the front, so the last item ends up first.
                    if (order == Order.DESC)
                    {
                        renderer.transform.SetAsFirstSibling();
                    }
                } else {
                    // limit is passed through, so AddToList may recycle an existing row instead of
                    // creating a new one.
                    AddToList(container, list[i], itemRenderer, limit, order);
                }
                num++;
            }
        }
        // num equals list.Count, or 0 when list is null, so a null list hides every child.
        for (int i = num; i < container.childCount; i++) {
            container.GetChild(i).gameObject.SetActive(false);
        }
    }

    public static void AddToList<T>(Transform container, T data, ItemRenderer itemRenderer, int limit = int.MaxValue, Order order = Order.ASC)
    {
        ItemRenderer renderer = null;
        // At the limit no row is created. ASC recycles the first child and moves it to the end,
        // unless the last child is a row hidden by Remove, which it takes instead; DESC recycles the
        // last child and moves it to the front. With limit 50 in ASC order and no hidden row, row
        // 0 takes the new data and becomes row 49.
        if (container.childCount >= limit)
        {
            if (order == Order.ASC)
            {
                Transform last = container.GetChild(container.childCount - 1);
                renderer = (last.gameObject.activeSelf ? container.GetChild(0) : last).GetComponent<ItemRenderer>();
            }
            else
            {
                renderer = container.GetChild(container.childCount - 1).GetComponent<ItemRenderer>();
            }
        }
        else
        {
            renderer = Object.Instantiate(itemRenderer.gameObject).GetComponent<ItemRenderer>();
            // AddToCanvas parents the clone while keeping the template's local position and size.
            PopUpManager.AddToCanvas(renderer.gameObject, container);
        }
        renderer.gameObject.SetActive(true);
        if (order == Order.ASC)
        {
            renderer.transform.SetAsLastSibling();
        }
        else
        {
            renderer.transform.SetAsFirstSibling();
        }
        renderer.data = data;
    }

    public static void AddToScrollChatList<T>(Transform container, T data, ItemRenderer itemRenderer, int limit = int.MaxValue)
    {
        // The container needs at least one child. The first child is moved to the end and reused
        // when it is inactive or the container is at the limit; otherwise a new clone is added.
        ItemRenderer renderer = container.GetChild(0).GetComponent<ItemRenderer>();
        if (!renderer.gameObject.activeSelf || container.childCount >= limit) {
            renderer.transform.SetAsLastSibling();
        } else {
            renderer = Object.Instantiate(itemRenderer.gameObject).GetComponent<ItemRenderer>();
            PopUpManager.AddToCanvas(renderer.gameObject, container);
        }
        renderer.gameObject.SetActive(true);
        renderer.data = data;
    }

    public static void Remove<T>(Transform container, T data)
    {
        if (data == null)
        {
            return;
        }
        for (int i = 0; i < container.childCount; i++)
        {
            ItemRenderer renderer = container.GetChild(i).GetComponent<ItemRenderer>();
            // Matching uses Equals, so value types and types that override Equals match by value.
            // Only the first matching row is hidden.
            if (renderer.data != null && renderer.data.Equals(data))
            {
                // The hidden row is moved to the end so the active rows stay together at the
                // front.
                renderer.transform.SetAsLastSibling();
                renderer.gameObject.SetActive(false);
                return;
            }
        }
    }

    public static void HideAll(Transform container)
    {
        for (int i = 0; i < container.childCount; i++)
        {
            container.GetChild(i).gameObject.SetActive(false);
        }
    }
}
