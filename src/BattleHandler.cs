/// <summary>
/// Base class for battle states, with empty default hooks for entry, per-frame update, fixed-step
/// update and exit that subclasses override.
/// </summary>
public class BattleHandler
{
    virtual public void Begin(BattleController battleController)
    {

    }

    virtual public void Update(BattleController battleController)
    {

    }

    virtual public void FixedUpdate(BattleController battleController)
    {

    }

    virtual public void End(BattleController battleController)
    {

    }
}
