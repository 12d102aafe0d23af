/*
 * Holds at most one back-key handler, and each SetEscapeCallBack replaces the previous one.
 * CheckEscape must be polled every frame, because GetKeyDown is true only on the frame of the
 * press.
 */
using UnityEngine;

/// <summary>
/// 返回键处理：按下 Escape（安卓返回键）时调用注册的回调
/// </summary>
public static class CameraController
{
    private static CallBackUtil.SimpleCallBack escapeCallBack;

    public static void SetEscapeCallBack(CallBackUtil.SimpleCallBack callBack)
    {
        escapeCallBack = callBack;
    }

    public static void CheckEscape()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && escapeCallBack != null)
        {
            escapeCallBack();
        }
    }
}
