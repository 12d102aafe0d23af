/// <summary>
/// Shows the battle start tip, gives the first turn to the Self side when the tip closes, and
/// removes the listener on End.
/// </summary>
public class BattleStartHandler : BattleHandler
{
	private BattleController battleController;
	private BattleStartTip startTip;

	public override void Begin(BattleController battleController)
	{
		this.battleController = battleController;
		startTip = BattleStartTip.Create();
		startTip.Closed.AddListener(OnClosed);
	}

	void OnClosed()
	{
		battleController.SetTurn(Player.Side.Self);
	}

	public override void End(BattleController battleController)
	{
		startTip.Closed.RemoveListener(OnClosed);
		startTip = null;
		this.battleController = null;
	}
}
