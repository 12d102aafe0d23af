/*
 * Runs repeating callbacks, such as a chat refresh, at set intervals on GameTime.time. GetInstance
 * creates a single manager object on first use and keeps it across scene loads. Each physics step,
 * the manager checks every registered SyncItem. An item fires when more than its interval has
 * passed since its last run, then restarts its clock. The static methods add, remove, restart or
 * force items by SyncType, so all items that share a type are handled together.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 游戏内同步数据管理器
/// </summary>
public class SyncManager : MonoBehaviour
{
    /// <summary>
    /// Every by-type method acts on all items carrying the given type.
    /// </summary>
    public enum SyncType
    {
        Chat,
    }
    /// <summary>
    /// 同步项列表
    /// </summary>
    List<SyncItem> list;

    private static SyncManager instance;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void FixedUpdate()
    {
        // list is assigned in GetInstance, right after the component is added.
        for (int i = 0; i < list.Count; i++)
        {
            list[i].Sync();
        }
    }

    public static SyncManager GetInstance()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("SyncManager");
            instance = go.AddComponent<SyncManager>();
            instance.list = new List<SyncItem>();
        }
        return instance;
    }

    /// <summary>
    /// 添加同步回调
    /// </summary>
    public static void Add(SyncType syncType, CallBackUtil.SimpleCallBack callBack, float interval)
    {
        // Adding the same callback twice makes two items that both fire. A new item's clock starts
        // now, so its first call comes one interval later, not at once.
        SyncItem syncItem = new SyncItem();
        syncItem.syncType = syncType;
        syncItem.callBack = callBack;
        syncItem.interval = interval;
        GetInstance().list.Add(syncItem);
    }
    /// <summary>
    /// 通过类型删除
    /// </summary>
    public static void Remove(SyncType syncType)
    {
        List<SyncItem> tmpList = GetInstance().list;
        // The loop walks backwards so RemoveAt does not shift items it has not visited yet.
        for (int i = tmpList.Count - 1; i >= 0; i--)
        {
            SyncItem syncItem = tmpList[i];
            if (syncItem.syncType == syncType)
            {
                tmpList.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// 设置上次更新时间
    /// </summary>
    public static void ResetTime(SyncType syncType)
    {
        List<SyncItem> tmpList = GetInstance().list;
        for (int i = 0; i < tmpList.Count; i++)
        {
            SyncItem syncItem = tmpList[i];
            if (syncItem.syncType == syncType)
            {
                // Delays the next automatic call to a full interval from now, without running the
                // callback.
                syncItem.ResetTime();
            }
        }
    }

    /// <summary>
    /// 强制刷新
    /// </summary>
    public static void Sync(SyncType syncType, float minInterval = 0)
    {
        List<SyncItem> tmpList = GetInstance().list;
        for (int i = 0; i < tmpList.Count; i++)
        {
            SyncItem syncItem = tmpList[i];
            if (syncItem.syncType == syncType)
            {
                // With minInterval 2, an item synced 1.5 ago is skipped and one synced 3 ago runs
                // at once. The default 0 skips only items already synced at the current time.
                if (syncItem.GetTimeFromLastSync() > minInterval)
                {
                    syncItem.Sync(true);
                }
            }
        }
    }
}

public class SyncItem
{
    public SyncManager.SyncType syncType;
    public float interval;
    public CallBackUtil.SimpleCallBack callBack;

    float lastSyncTime;

    public SyncItem()
    {
        // The clock starts at creation, which is when Add registers the item.
        lastSyncTime = GameTime.time;
    }

    public void ResetTime()
    {
        lastSyncTime = GameTime.time;
    }

    public void Sync(bool forceSync = false)
    {
        // The test is strictly greater than interval, so with interval 5 and the last sync at 10
        // the call fires at the first step after 15. A forced sync also restarts the clock.
        if (forceSync || GetTimeFromLastSync() > this.interval)
        {
            this.callBack();
            // The clock is reset after the callback, so a callback that throws leaves it unchanged
            // and the item tries again on the next step.
            ResetTime();
        }
    }

    public float GetTimeFromLastSync()
    {
        // The result is in the same units as GameTime.time.
        return GameTime.time - lastSyncTime;
    }
}
