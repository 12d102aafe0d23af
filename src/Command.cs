/// <summary>
/// Battle message commands; ReplayManager treats InitBattle messages as the opening of a battle.
/// </summary>
public enum Command
{
    InitBattle,
    Move,
    Flip,
    Attack,
    CancelTurn,
    Skill,
}
