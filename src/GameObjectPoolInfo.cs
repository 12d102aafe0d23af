/*
 * The pool adds this marker to each object it creates, and the marker holds the object's resource
 * path. It keeps the object across scene loads and unregisters it from the pool when the object is
 * destroyed.
 */
using UnityEngine;

/// <summary>
/// 游戏对象池
/// </summary>
public class GameObjectPoolInfo : MonoBehaviour
{
    public string path;
    public bool isCache;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
    void OnDestroy()
    {
        GameObjectPool.Remove(gameObject);
    }
}
