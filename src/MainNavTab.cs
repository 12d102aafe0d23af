/// <summary>
/// 主界面底部导航条，页签顺序与主界面 ViewStack 的子界面顺序一致
/// </summary>
public class MainNavTab : NavTab
{
    public enum TabName
    {
        Bag,
        Battle,
        Shop,
    }
}
