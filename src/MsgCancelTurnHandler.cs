/*
 * Ends a player's turn: the message carries that player's side code, and Deal gives the turn to
 * the opponent of that side.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
public class MsgCancelTurnHandler: MessageHandler {
	public MsgCancelTurnHandler(){
	}

	public static Message CreateMessage(Player player){
		ISFSObject data = new SFSObject();
        data.PutInt(MessageLabel.SIDE_ID, player.side.GetHashCode());
		Message msg =  new Message(Command.CancelTurn, data);
		Debuger.LogWarning(string.Format("create cancelTurn message : player : {0}", player.nick));
		return msg;
	}


	
	public override void  Deal(Message msg, BattleController battleController){
        int sideCode = msg.data.GetInt(MessageLabel.SIDE_ID);
        Player player = battleController.GetPlayer(sideCode);
        Player opp = battleController.GetOppPlayer(player.side);
        battleController.SetTurn(opp.side);
	}
}
