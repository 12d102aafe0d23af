/*
 * Reuses GameObjects cloned from Resources prefabs, keyed by resource path. Create loads and
 * clones the prefab, tags the clone with a GameObjectPoolInfo that records the path, and registers
 * it in infoDict. Recycle deactivates a registered object, detaches it from its parent and queues
 * it in objDict under its path. Both Instantiate overloads take from that queue before creating
 * anything new. When a pooled object is destroyed, its GameObjectPoolInfo calls Remove, which
 * drops it from both dictionaries. Both dictionaries are static and shared by every caller.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 游戏对象池
/// </summary>
public class GameObjectPool
{
    static Dictionary<int, GameObjectPoolInfo> infoDict = new Dictionary<int, GameObjectPoolInfo>();
    static Dictionary<string, List<GameObject>> objDict = new Dictionary<string, List<GameObject>>();

    /// <summary>
    /// Returns null when no object could be taken or loaded. If the object lacks a T, one is added
    /// instead of failing.
    /// </summary>
    public static T Instantiate<T>(string path, Transform parent = null) where T : MonoBehaviour
    {
        GameObject poolItem = GetFromCache(path, parent);
        if (poolItem == null)
        {
            return null;
        }
        T val = poolItem.GetComponent<T>();
        if (val == null)
        {
            val = poolItem.AddComponent<T>();
        }
        return val;
    }

    public static GameObject Instantiate(string path, Transform parent = null)
    {
        return GetFromCache(path, parent);
    }

    static GameObject GetFromCache(string path, Transform parent = null)
    {
        List<GameObject> list = null;
        // The list for a path is created on the first request, so a later Recycle of objects from
        // that path always finds a list to join.
        objDict.TryGetValue(path, out list);
        if (list == null)
        {
            list = new List<GameObject>();
            objDict.Add(path, list);
        }
        GameObject val = null;
        if (list.Count > 0)
        {
            // Objects are taken from the front, so recycled objects come back oldest first.
            val = list[0];
            list.RemoveAt(0);
            if (parent != null)
            {
                val.transform.SetParent(parent);
                // SetParent keeps the world transform, which changes local scale and rotation, so
                // both are copied back from the prefab. Position keeps its world value.
                GameObject goTemplate = Resources.Load<GameObject>(path);
                val.transform.localScale = goTemplate.transform.localScale;
                val.transform.localEulerAngles = goTemplate.transform.localEulerAngles;
            }
            val.SetActive(true);
            GameObjectPoolInfo poolInfo = val.GetComponent<GameObjectPoolInfo>();
            // isCache is cleared on every reuse, and Remove reads it to decide whether to search
            // the free list.
            poolInfo.isCache = false;
            return val;
        }
        // With nothing free for this path a new clone is made, which is null if the prefab cannot
        // be loaded.
        return Create(path, parent);
    }

    static GameObject Create(string path, Transform parent = null)
    {
        GameObject goTemplate = Resources.Load<GameObject>(path);
        if (goTemplate == null)
        {
            return null;
        }
        GameObject goNew = GameObject.Instantiate(goTemplate);
        // Adding this component ties the pool entry to the object's life: its Awake keeps the
        // object across scene loads and its OnDestroy unregisters it.
        GameObjectPoolInfo poolInfo = goNew.AddComponent<GameObjectPoolInfo>();
        if (parent != null)
        {
            // Applies the same transform reset as on reuse, so new and reused objects arrive
            // alike.
            goNew.transform.SetParent(parent);
            goNew.transform.localScale = goTemplate.transform.localScale;
            goNew.transform.localEulerAngles = goTemplate.transform.localEulerAngles;
        }
        poolInfo.path = path;
        // Keyed by the object's hash code, which Recycle and Remove look up again, so objects not
        // made here are not found.
        infoDict.Add(goNew.GetHashCode(), poolInfo);
        return goNew;
    }

    public static void Recycle(MonoBehaviour behaviour)
    {
        if (behaviour == null)
        {
            return;
        }
        Recycle(behaviour.gameObject);
    }

    public static void Recycle(GameObject gameObj)
    {
        if (gameObj == null)
        {
            return;
        }
        GameObjectPoolInfo poolInfo = null;
        // Objects the pool did not create, or that it has already removed, are left untouched and
        // stay active.
        infoDict.TryGetValue(gameObj.GetHashCode(), out poolInfo);
        if (poolInfo != null)
        {
            string path = poolInfo.path;
            List<GameObject> list = null;
            objDict.TryGetValue(path, out list);
            if (list != null)
            {
                if (gameObj.transform.parent != null)
                {
                    // Saving and restoring the position keeps the parked object where it was.
                    // Detaching also means it is no longer destroyed along with its former parent.
                    Vector3 originalPos = gameObj.transform.position;
                    gameObj.transform.SetParent(null);
                    gameObj.transform.position = originalPos;
                }
                gameObj.SetActive(false);
                list.Add(gameObj);
            }
        }
    }

    public static void Remove(GameObject gameObj)
    {
        if (gameObj == null)
        {
            return;
        }
        GameObjectPoolInfo poolInfo = null;
        infoDict.TryGetValue(gameObj.GetHashCode(), out poolInfo);
        // The path's list is searched, and the flag set, only while isCache is false, but the
        // registration is dropped in every case.
        if (poolInfo != null && !poolInfo.isCache)
        {
            poolInfo.isCache = true;
            string path = poolInfo.path;
            List<GameObject> list = null;
            objDict.TryGetValue(path, out list);
            if (list != null)
            {
                list.Remove(gameObj);
            }
        }
        // After this the pool no longer knows the object, so Recycle on it does nothing.
        infoDict.Remove(gameObj.GetHashCode());
    }
}
