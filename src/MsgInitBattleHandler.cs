/*
 * Sets up battle sides from messages of two kinds: a player message with side, witch id, card ids,
 * tile indices and hp limit, and a neutral message with only card ids and tile indices.
 */
using Sfs2X.Entities.Data;
using System.Collections.Generic;
using UnityEngine;



public class MsgInitBattleHandler : MessageHandler
{
    public MsgInitBattleHandler()
    {

    }
    /// <summary>
    /// Stored as an integer under MESSAGE_TYPE and cast back in Deal.
    /// </summary>
    enum MessageType
    {
        Player, Neutral
    }
    /// <summary>
    /// hpLimit defaults to 0 and is passed on to SetPlayer when the message is handled.
    /// </summary>
    public static Message CreatePlayerMessage(string witchId, int[] tileIndices, string[] cardInfoIds, Player.Side side, int hpLimit = 0)
    {
        ISFSObject data = new SFSObject();
        data.PutInt(MessageLabel.MESSAGE_TYPE, MessageType.Player.GetHashCode());
        data.PutInt(MessageLabel.SIDE_ID, side.GetHashCode());
        data.PutUtfString(MessageLabel.WITCH_ID, witchId);
        data.PutIntArray(MessageLabel.TILE_INDEX, tileIndices);
        data.PutUtfStringArray(MessageLabel.CARDINFO_ID, cardInfoIds);
        data.PutInt(MessageLabel.HP_LIMIT, hpLimit);
        return new Message(Command.InitBattle, data);
    }

    public static Message CreateNeutralCardMessage(int[] tileIndices, string[] cardInfoIds)
    {
        ISFSObject data = new SFSObject();
        data.PutInt(MessageLabel.MESSAGE_TYPE, MessageType.Neutral.GetHashCode());
        data.PutIntArray(MessageLabel.TILE_INDEX, tileIndices);
        data.PutUtfStringArray(MessageLabel.CARDINFO_ID, cardInfoIds);

        return new Message(Command.InitBattle, data);
    }

    public override void Deal(Message msg, BattleController battleController)
    {
        int[] tileIndices = msg.data.GetIntArray(MessageLabel.TILE_INDEX);
        string[] cardInfoIds = msg.data.GetUtfStringArray(MessageLabel.CARDINFO_ID);
        int hpLimit = msg.data.GetInt(MessageLabel.HP_LIMIT);
        int imprintCount = 0;
        List<CardInfo> cardInfoList = new List<CardInfo>();
        // cardInfoIds and tileIndices are parallel: card i goes to tile tileIndices[i], so the
        // tile array must be at least as long.
        for (int i = 0; i < cardInfoIds.Length; i++)
        {
            CardInfo cardInfo = new CardInfo(cardInfoIds[i]);
            cardInfo.tileIndex = tileIndices[i];
            cardInfoList.Add(cardInfo);

            // if imprint, add act count of witch
            if (cardInfo.cardData.cardType == CardData.CardType.Imprint)
            {
                imprintCount++;
            }
        }

        MessageType msgType = (MessageType)msg.data.GetInt(MessageLabel.MESSAGE_TYPE);

        // player message;
        if (msgType == MessageType.Player)
        {
            // 0: init my player
            string witchId = msg.data.GetUtfString(MessageLabel.WITCH_ID);
            Player.Side side = (Player.Side)msg.data.GetInt(MessageLabel.SIDE_ID);

            // init player
            Hero hero;
            // Own hero starts at a fixed 5 hp and 0 ap, while the other hero's hp and maxHp equal
            // the number of Imprint cards in the message, e.g. three Imprint cards give 3.
            if (side == Player.Side.Self)
            {
                // reverse my/opp data
                hero = BattleUI.GetInstance().myHero;
                hero.SetWitch(witchId);
                hero.hp = hero.maxHp = 5;
                hero.ap = 0;

            }
            else
            {
                hero = BattleUI.GetInstance().enemyHero;
                hero.SetWitch(witchId);
                hero.hp = hero.maxHp = imprintCount;
            }
            Player player = new Player(hero, side);
            player.cardInfoList = cardInfoList;
            // Both crystal counts start at 0 for either side.
            player.crystalOrigin = player.crystalExtra = 0;
            battleController.SetPlayer(player, hpLimit);
        }
        else if (msgType == MessageType.Neutral)
        {
            // 1: add neutral card
            battleController.SetNeutralCards(cardInfoList);
        }

    }
}
