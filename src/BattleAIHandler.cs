/// <summary>
/// Runs the AI's turn: Begin starts the AI manager, and each fixed step either switches the turn
/// once action points reach zero or advances the AI.
/// </summary>
public class BattleAIHandler : BattleHandler
{
	public override void Begin(BattleController battleController)
	{
		battleController.GetAIManager().Start();
	}

	public override void FixedUpdate(BattleController battleController)
	{
		if (battleController.GetActionPlayer().ap == 0)
		{
			battleController.SwitchTurn();
		}
		else
		{
			battleController.GetAIManager().Update();
		}
	}
}
