/// <summary>
/// Flips the selected card toward the acting player's side, then waits for the card to return to
/// Normal before ending the player's action.
/// </summary>
public class BattleFlipHandler : BattleHandler
{
	public override void Begin (BattleController battleController)
	{
		battleController.FlipCard(battleController.selectedCard, battleController.GetActionPlayer().side);
	}

	public override void FixedUpdate (BattleController battleController)
	{
		Card card = battleController.selectedCard;
		if (card.state == Card.State.Normal)
		{
			battleController.PlayerActEnd();
		}
	}

	public override void End (BattleController battleController)
	{
	}
}
