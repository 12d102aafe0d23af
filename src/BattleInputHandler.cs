/*
 * Handles the player's pointer input on the board. Each frame it ends the turn if action points
 * are zero, and otherwise maps the pointer to a tile and handles a press, release or drag. A press
 * selects a card whose IsPositive is true, or sends a flip message for one that isn't. A drag
 * steers the arrow and tracks an attackable card in hoverCard. A release opens card info, sends an
 * attack or move message, or cancels the selection; both card references live on the controller
 * and are cleared on Begin.
 */
using UnityEngine;

public class BattleInputHandler : BattleHandler
{
	private BattleUI battleUI;

    public override void Begin(BattleController battleController)
    {
        battleController.selectedCard = null;
        battleController.hoverCard = null;
		battleUI = BattleCanvas.GetInstance().battleUI;
    }
    
    public override void Update(BattleController battleController)
    {
		if (battleController.GetActionPlayer().ap == 0)
		{
			battleController.SwitchTurn();
			return;
		}

        BattleInput input = BattleInput.GetInstance();
        input.UpdateInput();

        GridMap gridMap = battleController.GetGridMap();
        // The tile can be null; DealPress and DealRelease both check for it.
        Tile tile = gridMap.GetTile(input.position);

        // Only one branch runs per frame: press wins over release, and release over hold.
        if (BattleInput.GetMouseDown())
        {
            DealPress(tile, battleController);
        }
        else if (BattleInput.GetMouseUp())
        {
            DealRelease(tile, battleController);
        }
        else if (BattleInput.GetMouse())
        {
            DealDrag(tile, battleController);
        }
    }

    void DealPress(Tile tile, BattleController battleController)
    {
        if (tile != null && tile.card != null)
        {
			Card card = tile.card;
			if (card.IsPositive())
			{
				battleController.selectedCard = card;
				card.state = Card.State.Rise;
				SoundManager.PlayEffect("SE_OK");
				// Any card can be raised for viewing, but highlights and the drag arrow appear
				// only for the acting player's own cards, with the arrow starting at the pointer.
				if (card.side == battleController.GetActionPlayer().side)
				{
					battleUI.tileSelection.Show(battleController, TileSelection.SelectionType.MoveAttack);
					battleUI.dragTip.Show();
					battleUI.dragTip.rectTrans.anchoredPosition = BattleInput.GetInstance().position;
				}
			}
			else
			{
				battleController.GetMessageManager().SendFlipMessage(card);
			}
        }
    }

    void DealRelease(Tile tile, BattleController battleController)
    {
		if (tile != null)
		{
			Card card = battleController.selectedCard;
			if (tile.card != null)
			{
				Card target = battleController.hoverCard;
				// Releasing on the same card that was pressed counts as a tap and opens the card
				// info state.
				if (tile.card == card)
				{
					battleController.selectedCard.state = Card.State.Drop;
					battleController.SetState(BattleController.State.CardInfo);
					return;
				}
				else if (tile.card == target)
				{
					battleController.GetMessageManager().SendAttackMessage(card, target);
					return;
				}
			}
			else if (card != null && card.side == battleController.GetActionPlayer().side &&
					card.CanMove(tile))
			{
				battleController.GetMessageManager().SendMoveMessage(card, tile);
				return;
			}
		}

		// Every other release cancels: both raised cards are dropped, the references cleared, and
		// the highlights and arrow hidden.
		if (battleController.selectedCard != null)
		{
			battleController.selectedCard.state = Card.State.Drop;
			battleController.selectedCard = null;
			SoundManager.PlayEffect("SE_SCROLL");
		}

        if (battleController.hoverCard != null)
        {
            battleController.hoverCard.state = Card.State.Drop;
            battleController.hoverCard = null;
            SoundManager.PlayEffect("SE_SCROLL");
        }

		battleUI.tileSelection.Hide(battleController);
		battleUI.dragTip.Hide();
    }

    void DealDrag(Tile tile, BattleController battleController)
    {
		// Only the acting player's own selected card can be dragged; opponent cards can be viewed
		// but not dragged.
		if (battleController.selectedCard == null ||
			battleController.selectedCard.side != battleController.GetActionPlayer().side)
		{
			return;
		}

		if (battleUI.dragTip.IsShown())
		{
			// The arrow stays anchored where the press happened and turns toward the pointer; an
			// offset of (0, 50) gives 90 degrees, and the end piece is pushed out 50 units so the
			// arrow spans the gap.
			var prevPosition = battleUI.dragTip.rectTrans.anchoredPosition;
			var pointerPosition = BattleInput.GetInstance().position;
			var dir = pointerPosition - prevPosition;
			var radian = Mathf.Atan2(dir.y, dir.x);
			var angle = radian * Mathf.Rad2Deg;
			var localEulerAngle = battleUI.dragTip.rectTrans.localEulerAngles;
			localEulerAngle.z = angle;
			battleUI.dragTip.rectTrans.localEulerAngles = localEulerAngle;

			var size = battleUI.dragTip.endRectTrans.anchoredPosition;
			size.x = dir.magnitude;
			battleUI.dragTip.endRectTrans.anchoredPosition = size;
		}


        // Drops the previous hover card once the pointer has left it, before the new tile is
        // tested.
        if ((tile == null || tile.card == null || tile.card != battleController.hoverCard) && 
            battleController.hoverCard != null)
        {
            battleController.hoverCard.state = Card.State.Drop;
            battleController.hoverCard = null;
        }

		if (battleController.selectedCard.CanAttack(tile))
		{
			// Raising only on a change keeps the same card from being raised and recolored every
			// frame.
			if (battleController.hoverCard != tile.card)
			{
				battleController.hoverCard = tile.card;
				battleController.hoverCard.state = Card.State.Rise;
				battleUI.dragTip.SetColor(BattleDragTip.DragColor.Attack);
			}
		}
		else if (battleController.selectedCard.CanMove(tile))
		{
			battleUI.dragTip.SetColor(BattleDragTip.DragColor.Move);
		}
		else
		{
			battleUI.dragTip.SetColor(BattleDragTip.DragColor.None);
		}
    }

    public override void End(BattleController battleController)
    {
		// Hides the highlights and the arrow so they don't carry over into the next state.
		battleUI.tileSelection.Hide(battleController);
		battleUI.dragTip.Hide();
		battleUI = null;
    }
}
