/*
 * Builds a list of rows while recycling them. At Awake, each child of the container becomes the
 * template for its reuseId and is then hidden and placed in a per-reuseId cache. Reload returns
 * every row from the last build to the cache, then asks the delegates or overrides for a count and
 * for the row at each position, and records the rows. The row provider is expected to call
 * CreateItemRenderer, which takes a cached row or clones the template, and then set its data.
 */
using UnityEngine;
using System.Collections.Generic;

public class ListView : MonoBehaviour
{
    public Transform container;

    /// <summary>
    /// Maps a reuseId to the hidden rows that are ready for reuse.
    /// </summary>
    private Dictionary<string, List<ItemRenderer>> itemRendererCache;
    /// <summary>
    /// The first child found for each reuseId is its template. Templates are also put in the cache,
    /// so the first CreateItemRenderer call can return the template object itself.
    /// </summary>
    private Dictionary<string, ItemRenderer> itemRenderPrefabDict;
    private List<ItemRenderer> itemRendererList;

    public delegate ItemRenderer ItemRenderForPositionDelegate(int position);
    public delegate int GetItemCountDelegate();

    public ItemRenderForPositionDelegate itemRendererForPositionDelegate;
    public GetItemCountDelegate getItemCountDelegate;

    public ListView() { }

    protected virtual void Awake()
    {
        // container defaults to this object's own transform when left unset in the inspector.
        if (container == null)
        {
            container = transform;
        }
        itemRendererCache = new Dictionary<string, List<ItemRenderer>>();
        itemRenderPrefabDict = new Dictionary<string, ItemRenderer>();
        itemRendererList = new List<ItemRenderer>();
        FindItemRendererPrefab();
    }

    void FindItemRendererPrefab()
    {
        for (int i = 0; i < container.childCount; i++)
        {
            ItemRenderer renderer = container.GetChild(i).GetComponent<ItemRenderer>();
            // Every child needs an ItemRenderer. When several children share a reuseId, the first
            // becomes the template, but all of them go into the cache.
            if (!itemRenderPrefabDict.ContainsKey(renderer.reuseId))
            {
                itemRenderPrefabDict.Add(renderer.reuseId, renderer);
            }
            Recycle(renderer);
        }
    }

    List<ItemRenderer> GetCacheList(string reuseId)
    {
        List<ItemRenderer> list = null;

        // A list is created and stored the first time a reuseId is asked for, so the result is
        // never null.
        itemRendererCache.TryGetValue(reuseId, out list);

        if (list == null)
        {
            list = new List<ItemRenderer>();
            itemRendererCache.Add(reuseId, list);
        }
        return list;
    }

    void Recycle(ItemRenderer itemRenderer)
    {
        List<ItemRenderer> list = GetCacheList(itemRenderer.reuseId);

        itemRenderer.gameObject.SetActive(false);
        // The Contains check keeps a row from entering the cache twice, which would let
        // CreateItemRenderer hand it out for two positions.
        if (!list.Contains(itemRenderer))
        {
            list.Add(itemRenderer);
        }
    }

    public ItemRenderer CreateItemRenderer(string reuseId)
    {
        ItemRenderer renderer = null;

        List<ItemRenderer> list = GetCacheList(reuseId);

        // With the cache empty, the template is cloned. A reuseId with no template leaves
        // itemRenderer null, and the clone then throws.
        if (list.Count == 0)
        {
            ItemRenderer itemRenderer = null;
            itemRenderPrefabDict.TryGetValue(reuseId, out itemRenderer);
            renderer = Object.Instantiate(itemRenderer.gameObject).GetComponent<ItemRenderer>();
            // The local transform is reset after parenting so the clone starts at the container's
            // origin with unit scale.
            renderer.transform.SetParent(container);
            renderer.transform.localScale = Vector3.one;
            renderer.transform.localPosition = Vector3.zero;
            renderer.transform.localEulerAngles = Vector3.zero;
        }
        else
        {
            // Cached rows are taken from the front, in the order they were recycled.
            renderer = list[0];
            list.RemoveAt(0);
            renderer.gameObject.SetActive(true);
        }
        // Each row moves to the end, so rows appear in the order they are created, which in Reload
        // is position order.
        renderer.transform.SetAsLastSibling();

        return renderer;
    }

    public List<ItemRenderer> GetItemRendererList()
    {
        return itemRendererList;
    }

    public void Reload()
    {
        // Every row is recycled before the rebuild, so rows are reused for the new positions
        // instead of being cloned again.
        for (int i = 0; i < itemRendererList.Count; i++)
        {
            ItemRenderer renderer = itemRendererList[i];
            Recycle(renderer);
        }
        itemRendererList.Clear();
        var count = GetItemCount();
        for (int i = 0; i < count; i++)
        {
            ItemRenderer renderer = ItemRenderForPosition(i);
            itemRendererList.Add(renderer);
        }
    }

    /// <summary>
    /// Subclasses can override this and ItemRenderForPosition instead of setting the delegates;
    /// with neither, Reload builds no rows.
    /// </summary>
    protected virtual int GetItemCount()
    {
        if (getItemCountDelegate != null)
        {
            return getItemCountDelegate();
        }
        return 0;
    }

    protected virtual ItemRenderer ItemRenderForPosition(int position)
    {
        if (itemRendererForPositionDelegate != null)
        {
            return itemRendererForPositionDelegate(position);
        }
        return null;
    }
}
