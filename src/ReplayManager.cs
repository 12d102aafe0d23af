/*
 * Records the current battle's messages and plays them back into a BattleController. FetchMessage
 * hands them out in order and ends the replay when they run out. StartReplay resets the
 * controller, deals the opening InitBattle messages, and starts the battle when its ready event
 * fires.
 */
using System.Collections.Generic;

public class ReplayManager
{
    public bool isReplaying;

    private List<Message> messageList = new List<Message>();
    private int fetchIndex;
    private BattleController battleController;

    public void Record(Message msg)
    {
        // Messages dealt during a replay are not recorded a second time.
        if (isReplaying)
        {
            return;
        }
        // the first message of a new battle starts a new record
        if (msg.cmd == Command.InitBattle && messageList.Count > 0 && messageList[messageList.Count - 1].cmd != Command.InitBattle)
        {
            // Consecutive InitBattle messages accumulate. With [InitBattle, InitBattle, Move]
            // held, a new InitBattle clears the list and starts a fresh record.
            messageList.Clear();
        }
        messageList.Add(msg);
    }

    public Message FetchMessage()
    {
        if (fetchIndex >= messageList.Count)
        {
            isReplaying = false;
            Debuger.Log("Replay end");
            return null;
        }
        // The logged offset is measured from the first recorded message's time.
        Debuger.Log("Replay msg[" + messageList[fetchIndex].cmd + "] at +" + (messageList[fetchIndex].time - messageList[0].time) + " s");
        return messageList[fetchIndex++];
    }

    public void StartReplay(BattleController battleController)
    {
        this.battleController = battleController;
        battleController.Reset();
        isReplaying = true;
        fetchIndex = 0;
        Debuger.Log("Replay start: " + messageList.Count + " messages");
        // Subscribed before the init messages are dealt, so a ready event raised while they are
        // being dealt still reaches OnReady.
        battleController.BattleReadyEvent.AddListener(OnReady);
        // the init messages are dealt at once, the others at their recorded offsets
        while (fetchIndex < messageList.Count && messageList[fetchIndex].cmd == Command.InitBattle)
        {
            // fetchIndex only advances in FetchMessage, so this loop ends only if each PlayerAct
            // call fetches a message.
            battleController.PlayerAct();
        }
    }

    private void OnReady()
    {
        // Unsubscribes first, so a later ready event cannot start the battle again.
        battleController.BattleReadyEvent.RemoveListener(OnReady);
        battleController.StartBattle();
    }
}
