/*
 * Feeds recorded messages to the message manager at their original pace, fetching one message each
 * time the state is entered. The InitBattle message is sent at once and sets both clocks. Each
 * later message waits until its recorded offset from battle start matches the elapsed replay time.
 */
using UnityEngine;

public class BattleReplayHandler : BattleHandler
{
    private float sendMessageTimer;
    private float replayStartTime;
    private float battleStartTime;
	private Message message;

	private BattleController battleController;

	public override void Begin(BattleController battleController)
	{
		this.battleController = battleController;
		// Replay ends a turn on zero action points just as live play does, but only once the
		// battle is ready.
		if (battleController.IsBattleReady() && battleController.GetActionPlayer().ap == 0)
		{
			battleController.SwitchTurn();
			return;
		}
		message = battleController.GetReplayManager().FetchMessage();
		if (message == null)
		{
			return;
		}

		if (message.cmd == Command.InitBattle)
		{
            replayStartTime = Time.time;
			battleStartTime = message.time;
            SendMessage();
		}
        else
        {
			// The delay is the recorded offset minus the replay time so far; a message recorded 5
			// s after start, with 3 s already replayed, waits 2 s.
			sendMessageTimer = message.time - battleStartTime - (Time.time - replayStartTime);
        }
	}

	public override void Update(BattleController battleController)
	{
		if (message == null)
		{
			return;
		}

		sendMessageTimer -= Time.deltaTime;
		if (sendMessageTimer <= 0)
		{
			SendMessage();
		}
    }

    void SendMessage()
    {
		battleController.GetMessageManager().ReceiveMessage(message);
        message = null;
    }
}
