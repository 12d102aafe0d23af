/*
 * Slides the selected card toward the target tile each fixed step, then moves it between tiles and
 * ends the player's action.
 */
using UnityEngine;

public class BattleMoveHandler : BattleHandler
{
	private Card card;
	private Tile targetTile;

    public override void Begin(BattleController battleController)
    {
		this.card = battleController.selectedCard;
		this.card.state = Card.State.Normal;
		this.targetTile = battleController.targetTile;
    }

    public override void FixedUpdate(BattleController battleController)
    {
        Vector3 position = this.card.rectTrans.anchoredPosition3D;
        Vector3 target = targetTile.position;
        // Each step closes deltaTime*10 of the remaining gap, so 0.2 of it at a deltaTime of 0.02,
        // which eases the motion out; within 1 unit the card is placed on the tile.
        position = Vector3.Lerp(position, target, GameTime.deltaTime * 10);
        if (Vector3.Distance(position, target) < 1)
        {
            position = target;
			this.card.tile.RemoveCard();
			// PlaceCard sets the card's final position and points card.tile at the new tile.
			this.targetTile.PlaceCard(this.card);
			battleController.PlayerActEnd();
			return;
		}
        this.card.rectTrans.anchoredPosition3D = position;
    }

    public override void End(BattleController battleController)
    {
		this.card = null;
		this.targetTile = null;
    }
}
