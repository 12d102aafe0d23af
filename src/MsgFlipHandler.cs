/*
 * Sends a card flip by the card's tile column and row; Deal finds the card on the grid map, makes
 * it the selected card and switches the controller to Flip state.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
public class MsgFlipHandler: MessageHandler {
	public MsgFlipHandler(){
	}

	public static Message CreateMessage(Card card){
		ISFSObject data = new SFSObject();
		data.PutInt(MessageLabel.CARD_DRIVE_COL, card.tile.col);
		data.PutInt(MessageLabel.CARD_DRIVE_ROW, card.tile.row);
		Message msg =  new Message(Command.Flip, data);
		Debuger.LogWarning(string.Format("create flip message : flip {0}", card.name));
		return msg;
	}


	
	public override void  Deal(Message msg, BattleController battleController){
		int driveCol = msg.data.GetInt(MessageLabel.CARD_DRIVE_COL);
		int driveRow = msg.data.GetInt(MessageLabel.CARD_DRIVE_ROW);

        Card card = battleController.GetGridMap().GetCard(driveCol, driveRow);
        battleController.selectedCard = card;
		
        battleController.SetState(BattleController.State.Flip);
	}
}
