/*
 * Destroys its object once more than delay has passed on GameTime.time since the object started or
 * was last enabled.
 */
using UnityEngine;

/// <summary>
/// 延时删除游戏对象
/// </summary>
public class DelayDestroy : MonoBehaviour
{
    /// <summary>
    /// 延时时间
    /// </summary>
    public float delay = 5.0f;

    /// <summary>
    /// 开始计时的时间
    /// </summary>
    protected float startTime;

    protected void Start()
    {
        startTime = GameTime.time;
    }

    protected void OnEnable()
    {
        // Restarting the clock on enable gives an object that is deactivated and reactivated a
        // full delay again.
        startTime = GameTime.time;
    }

    protected virtual void FixedUpdate()
    {
        // The check runs in FixedUpdate, so destruction happens at the first physics step after
        // the delay.
        if ((GameTime.time - startTime) > delay)
        {
            Destroy(gameObject);
        }
    }
}
