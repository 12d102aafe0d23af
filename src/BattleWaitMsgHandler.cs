/// <summary>
/// Battle state with no behavior of its own; every hook is the base handler's empty default.
/// </summary>
public class BattleWaitMsgHandler : BattleHandler
{
}
