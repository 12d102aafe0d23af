/*
 * Holds the main screen's nav bar, view stack and map panel references.
 */
using UnityEngine;

/// <summary>
/// 主界面：导航条、界面堆栈和地图关卡界面
/// </summary>
public class MainUI : MonoBehaviour
{
    public MainNavTab navTab;
    public ViewStack viewStack;
    public MapPanel mapPanel;
}
