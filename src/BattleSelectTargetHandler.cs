/*
 * Lets the player pick a tile for the move, attack or skill chosen in card info. Begin highlights
 * move and attack tiles or skill tiles, depending on activeSkill. Each frame it fires a skill that
 * needs no tile, falls back to input when nothing is highlighted, or waits for a release on a
 * highlighted tile. It then sends the matching message.
 */
using UnityEngine;

public class BattleSelectTargetHandler : BattleHandler
{
	private BattleController battleController;
	private BattleUI battleUI;

	public override void Begin(BattleController battleController)
	{
		this.battleController = battleController;
		battleUI = BattleCanvas.GetInstance().battleUI;

		if (battleController.activeSkill == null)
		{
			ShowMoveAttackTiles();
		}
		else
		{
			ShowSkillTiles();
		}
	}

	void ShowMoveAttackTiles()
	{
		battleUI.tileSelection.Show(battleController, TileSelection.SelectionType.MoveAttack);
	}

	void ShowSkillTiles()
	{
		battleUI.tileSelection.Show(battleController, TileSelection.SelectionType.Skill);
	}

	private bool NoNeedSelectTileSkill(BattleController battleController)
	{
		if (battleController.activeSkill == null)
		{
			return false;
		}

		if (battleController.activeSkill.GetData().selectTile == SkillData.SelectTile.NO)
		{
			return true;
		}

		return false;
	}

	public override void Update(BattleController battleController)
	{
		if (NoNeedSelectTileSkill(battleController))
		{
			// Skills whose data says no tile selection fire at once with a null tile.
			DoAction(null);
			return;
		}

		// With no highlighted tiles there is nothing to pick, so the state falls back to input.
		if (battleUI.tileSelection.tileCount == 0)
		{
			battleController.SetState(BattleController.State.Input);
			return;
		}

		BattleInput input = BattleInput.GetInstance();
		input.UpdateInput();
		if (!BattleInput.GetMouseUp())
		{
			return;
		}

		
		Vector2 position = input.position;
		Tile tile = battleController.GetGridMap().GetTile(position);
		if (!battleUI.tileSelection.IsSelectableTile(tile))
		{
			// Releasing outside the highlights calls PlayerAct instead of sending a message.
			battleController.PlayerAct();
			return;
		}

		DoAction(tile);
	}

	void DoAction(Tile tile)
	{
		Card card = battleController.selectedCard;
		if (battleController.activeSkill != null)
		{
			Skill skill = battleController.activeSkill;
			// The skill message carries both the chosen tile and the whole highlighted list.
			var list = battleUI.tileSelection.GetSelectableTiles();
			battleController.GetMessageManager().SendSkillMessage(skill, tile, list);
		}
		else if (card.CanMove(tile))
		{
			battleController.GetMessageManager().SendMoveMessage(card, tile);
		}
		else if (card.CanAttack(tile))
		{
			battleController.GetMessageManager().SendAttackMessage(card, tile.card);
		}
	}

	public override void End(BattleController battleController)
	{
		this.battleController = null;
		battleUI.tileSelection.Hide(battleController);
		battleUI = null;
	}
}
