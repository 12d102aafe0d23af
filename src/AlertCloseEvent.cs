/// <summary>
/// AlertPanel 关闭时传给回调的事件：detail 是按下的按钮标志
/// </summary>
public class AlertCloseEvent
{
    public uint detail;
    public AlertPanel target;
}
