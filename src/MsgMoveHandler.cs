/*
 * Carries a move as the moving card's tile coordinates plus the target tile's coordinates. Deal
 * resolves both on the grid map, stores them as the selected card and target tile, and switches
 * the controller to Move state only after both are stored.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
public class MsgMoveHandler: MessageHandler {
	public MsgMoveHandler(){
	}

	public static Message CreateMessage(Card card, Tile target){
		ISFSObject data = new SFSObject();
		data.PutInt(MessageLabel.CARD_DRIVE_COL, card.tile.col);
		data.PutInt(MessageLabel.CARD_DRIVE_ROW, card.tile.row);
		data.PutInt(MessageLabel.TILE_COL, target.col);
		data.PutInt(MessageLabel.TILE_ROW, target.row);
		Message msg =  new Message(Command.Move, data);
		Debuger.LogWarning(string.Format("create move message : {0} move to {1},{2}", card.name, target.col, target.row));
		return msg;
	}


	
	public override void  Deal(Message msg, BattleController battleController){
		int driveCol = msg.data.GetInt(MessageLabel.CARD_DRIVE_COL);
		int driveRow = msg.data.GetInt(MessageLabel.CARD_DRIVE_ROW);
		int targetRow = msg.data.GetInt(MessageLabel.TILE_ROW);

		int targetCol = msg.data.GetInt(MessageLabel.TILE_COL);

		GridMap gridMap = battleController.GetGridMap();

		Card drive = gridMap.GetCard(driveCol, driveRow);
		if(battleController.selectedCard != drive){
			battleController.selectedCard = drive;
		}

		Tile targetTile = gridMap.GetTile(targetCol, targetRow);
		if(battleController.targetTile != targetTile){
			battleController.targetTile = targetTile;
		}

		battleController.SetState(BattleController.State.Move);
	}
}
