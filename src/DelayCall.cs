/*
 * Runs a callback once after a delay measured on GameTime.time. It uses a temporary GameObject
 * that destroys itself after the call.
 */
using UnityEngine;

public class DelayCall : MonoBehaviour
{
    public delegate void DelayCallDelegate();

    public DelayCallDelegate callFunc;
    public float delay;
    private float startTime;

    void Start()
    {
        // The clock starts in Start, not inside Call.
        startTime = GameTime.time;
    }

    void Update()
    {
        // A delay of zero or less fires on the first Update.
        if (GameTime.time - startTime >= delay)
        {
            callFunc();
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Call returns nothing, so a scheduled call cannot be cancelled through it.
    /// </summary>
    public static void Call(DelayCallDelegate callFunc, float delay)
    {
        GameObject go = new GameObject("DelayCall");
        DelayCall dc = go.AddComponent<DelayCall>();
        dc.delay = delay;
        dc.callFunc = callFunc;
    }
}
