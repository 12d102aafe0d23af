using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 启动画面：登录时显示加载进度
/// </summary>
public class SplashPanel : Panel
{
    private const float speed = 1f;

    public Text barTxt;
    public Image bar;

    /// <summary>
    /// Moves the bar one step toward target and returns true once it is there.
    /// </summary>
    public bool MoveProgress(float target)
    {
        bar.fillAmount = Mathf.MoveTowards(bar.fillAmount, target, speed * GameTime.fixedDeltaTime);
        return bar.fillAmount == target;
    }

    public static SplashPanel Create()
    {
        SplashPanel splashPanel = GameObjectPool.Instantiate<SplashPanel>("Prefabs/UI/SplashPanel");
        PopUpManager.AddToCanvas(splashPanel.gameObject);
        splashPanel.Show();
        return splashPanel;
    }
}
