/*
 * Routes battle messages through a local queue that is fed as if messages came from a server. Send
 * stamps a message with GameTime.time and passes it to ReceiveMessage, which queues it, switches
 * the BattleController to WaitMsg and records it with the replay manager. Update handles queued
 * messages in arrival order. Each one is dispatched to a handler found by a naming convention and
 * cached per command. The Send*Message helpers only build a message through the matching handler's
 * static factory and send it.
 */
using System;
using System.Collections.Generic;

public class MessageManager
{
    BattleController battleController;
    List<Message> msgQueue;
    Dictionary<Command, MessageHandler> handlerDict;   

    public MessageManager(BattleController battleController)
    {
        this.battleController = battleController;
        msgQueue = new List<Message>();
        handlerDict = new Dictionary<Command, MessageHandler>();
    }

    // This will receive and record message as if the
    // message is sent by server
    public void Send(Message msg)
    {
        // Fake server time                
        msg.time = GameTime.time;
        ReceiveMessage(msg);
    }

    public void ReceiveMessage(Message msg)
    {
        msgQueue.Add(msg);
        // Every received message puts the controller into WaitMsg and is recorded before it is
        // processed, so replays capture messages in receive order.
        battleController.SetState(BattleController.State.WaitMsg);
        battleController.GetReplayManager().Record(msg);
    }

    public void Update()
    {
        if (msgQueue.Count > 0)
        {
            // Only the oldest message is taken per Update call, so three queued messages need
            // three calls.
            Message msg = msgQueue[0];
            msgQueue.RemoveAt(0);
            DealMessage(msg);
        }
    }

    void DealMessage(Message msg)
    {
        Debuger.Log(String.Format("Deal msg[{0}]: {1}", msg.cmd, msg.data.GetDump()));

        MessageHandler handler = null;
        handlerDict.TryGetValue(msg.cmd, out handler);
        if (handler == null)
        {
            // Handlers are resolved by name: a command named Move yields MsgMoveHandler.
            // Type.GetType with an unqualified name searches only the calling assembly and
            // mscorlib, so a handler must be a namespace-less type found there.
            string handlerName = "Msg" + msg.cmd.ToString() + "Handler";
            Debuger.Log("Create message hander : " + handlerName);           
            Type type = Type.GetType(handlerName);
            if (type != null)
            {
                handler = Activator.CreateInstance(type) as MessageHandler;
                handlerDict.Add(msg.cmd, handler);
            }
        }

        // When no matching type exists, the message is dropped after the log line, with no error
        // raised.
        if (handler != null)
        {
            handler.Deal(msg, battleController);            
        }
    }

    public void SendFlipMessage(Card card)
    {
        Message msg = MsgFlipHandler.CreateMessage(card);        
        Send(msg);
    }

    public void SendMoveMessage(Card card, Tile target)
    {
        Message msg = MsgMoveHandler.CreateMessage(card, target);
        Send(msg);
    }

    public void SendAttackMessage(Card attacker, Card target)
    {
        Message msg = MsgAttackHandler.CreateMessage(attacker, target);
        Send(msg);
    }

    public void SendCancelTurnMessage()
    {
        // The turn-cancel message is built for whichever player the controller currently reports
        // as acting.
        Player player = battleController.GetActionPlayer();
        Message msg = MsgCancelTurnHandler.CreateMessage(player);
        Send(msg);
    }

    public void SendSkillMessage(Skill skill, Tile targetTile, List<Tile> availableTileList)
    {
        Message msg = MsgSkillHandler.CreateMessage(skill, targetTile, availableTileList, battleController);
        Send(msg);
    }

    //Init
    public void SendPlayerMessage(string witchId, int[] tileIndices, string[] cardInfoIds, Player.Side side, int hpLimit = 0)
    {
        Message msg = MsgInitBattleHandler.CreatePlayerMessage(witchId, tileIndices, cardInfoIds, side, hpLimit);
        Send(msg);
    }

    public void SendNeutralCardMessage(int[] tileIndices, string[] cardInfoIds)
    {
        Message msg = MsgInitBattleHandler.CreateNeutralCardMessage(tileIndices, cardInfoIds);
        Send(msg);
    }
}
