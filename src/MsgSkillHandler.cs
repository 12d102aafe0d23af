/*
 * Sends a skill use and replays it on the controller. The owner is named by side for a hero and by
 * tile coordinates for any other card, the target tile is optional, and the skill-specific payload
 * comes from SkillManager.PackMessageData.
 */
using Sfs2X.Entities.Data;
using System.Collections.Generic;
using UnityEngine;

public class MsgSkillHandler : MessageHandler
{
    public MsgSkillHandler()
    {
    }

    public static Message CreateMessage(Skill skill, Tile targetTile, List<Tile> availableTileList, BattleController battleController)
    {
        Card card = skill.owner;
        ISFSObject data = new SFSObject();
        data.PutUtfString(MessageLabel.SKILL_ID, skill.GetData().id);
        // Deal tells the two owner kinds apart by whether SIDE_ID is present.
        if (card is Hero)
        {
            data.PutInt(MessageLabel.SIDE_ID, card.side.GetHashCode());
        }
        else
        {
            data.PutInt(MessageLabel.CARD_DRIVE_COL, card.tile.col);
            data.PutInt(MessageLabel.CARD_DRIVE_ROW, card.tile.row);
        }

        // With no target tile the coordinates are left out, and Deal then leaves the controller's
        // targetTile unchanged.
        if (targetTile != null)
        {
            data.PutInt(MessageLabel.TILE_COL, targetTile.col);
            data.PutInt(MessageLabel.TILE_ROW, targetTile.row);
        }
        ISFSObject skillData = ConfigHelper.GetManager<SkillManager>().PackMessageData(skill, targetTile, availableTileList, battleController);
        data.PutSFSObject(MessageLabel.SKILL_DATA, skillData);

        Message msg = new Message(Command.Skill, data);
        // "x" marks a missing coordinate in the log line.
        string targetCol = targetTile != null ? targetTile.col.ToString() : "x";
        string targetRow = targetTile != null ? targetTile.row.ToString() : "x";
        Debuger.LogWarning(string.Format("create skill message : {0} : {1} to {2}-{3}", skill.GetData().name, skill.owner.name, targetCol, targetRow));
        return msg;
    }



    /// <summary>
    /// Takes the skill from the hero or the card, sets the target tile if one was sent, stores the
    /// skill and its packed data on the controller, and switches to Skill state last.
    /// </summary>
    public override void Deal(Message msg, BattleController battleController)
    {
        Skill skill = null;
        if (msg.data.ContainsKey(MessageLabel.SIDE_ID))
        { // hero skill
            int sideCode = msg.data.GetInt(MessageLabel.SIDE_ID);
            // The side code is turned into a Player.Side with EnumHelper.GetEnumByCode before the
            // player lookup.
            Player player = battleController.GetPlayer(EnumHelper.GetEnumByCode<Player.Side>(sideCode));
            skill = player.hero.skill;
        }
        else
        {
            int driveCol = msg.data.GetInt(MessageLabel.CARD_DRIVE_COL);
            int driveRow = msg.data.GetInt(MessageLabel.CARD_DRIVE_ROW);
            Card driver = battleController.GetGridMap().GetCard(driveCol, driveRow);
            skill = driver.skill;
            if (battleController.selectedCard != driver)
            {
                battleController.selectedCard = driver;
            }
        }

        if (msg.data.ContainsKey(MessageLabel.TILE_COL))
        { // target and not onlyUse
            int targetRow = msg.data.GetInt(MessageLabel.TILE_ROW);
            int targetCol = msg.data.GetInt(MessageLabel.TILE_COL);
            Tile target = battleController.GetGridMap().GetTile(targetCol, targetRow);
            if (battleController.targetTile != target)
            {
                battleController.targetTile = target;
            }
        }

        ISFSObject skillData = msg.data.GetSFSObject(MessageLabel.SKILL_DATA);
        battleController.activeSkill = skill;
        battleController.activeSkillData = skillData;
        battleController.SetState(BattleController.State.Skill);
    }
}
