/*
 * Builds and applies attack messages, naming attacker and target by the column and row of their
 * tiles.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
public class MsgAttackHandler: MessageHandler {
	public MsgAttackHandler(){
	}

	public static Message CreateMessage(Card attacker, Card target){
		ISFSObject data = new SFSObject();
		data.PutInt(MessageLabel.CARD_DRIVE_COL, attacker.tile.col);
		data.PutInt(MessageLabel.CARD_DRIVE_ROW, attacker.tile.row);
		data.PutInt(MessageLabel.CARD_PASSIVE_COL, target.tile.col);
		data.PutInt(MessageLabel.CARD_PASSIVE_ROW, target.tile.row);
		Message msg =  new Message(Command.Attack, data);
		Debuger.LogWarning(string.Format("create attack message : {0} attack {1}", attacker.name, target.name));
		return msg;
	}


	
	/// <summary>
	/// Looks both cards up on the grid map, makes the attacker the selected card and the target the
	/// hover card, raising each to Rise state when it changes, and only then switches the
	/// controller to Attack. A card already selected or hovered keeps its state untouched.
	/// </summary>
	public override void  Deal(Message msg, BattleController battleController){
		int attackerCol = msg.data.GetInt(MessageLabel.CARD_DRIVE_COL);
		int attackerRow = msg.data.GetInt(MessageLabel.CARD_DRIVE_ROW);
        int targetCol = msg.data.GetInt(MessageLabel.CARD_PASSIVE_COL);
        int targetRow = msg.data.GetInt(MessageLabel.CARD_PASSIVE_ROW);

        Card attacker = battleController.GetGridMap().GetCard(attackerCol, attackerRow);
        Card target = battleController.GetGridMap().GetCard(targetCol, targetRow);
        if (battleController.selectedCard != attacker)
        {
            battleController.selectedCard = attacker;
            if(attacker.state != Card.State.Rise){
                attacker.state = Card.State.Rise;
            }
        }
        if (battleController.hoverCard != target)
        {
            battleController.hoverCard = target;
            if (target.state != Card.State.Rise)
            {
                target.state = Card.State.Rise;
            }
        }

        battleController.SetState(BattleController.State.Attack);
	}
}
