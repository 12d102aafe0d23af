/// <summary>
/// 新手引导各步骤的处理基类
/// </summary>
public class TutoHandler
{
    public TutoHandler()
    { }

    /// <summary>
    /// Every hook is empty, so a step subclass overrides only the hooks it needs; each hook
    /// receives the running TutorialManager.
    /// </summary>
    public virtual void Begin(TutorialManager tutoManager) { }

    public virtual void HandleUpdate(TutorialManager tutoManager) { }

    public virtual void HandleFixedUpdate(TutorialManager tutoManager) { }

    public virtual void End(TutorialManager tutoManager) { }
}
