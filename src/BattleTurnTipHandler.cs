/*
 * Starts a turn. It clears all selection state on the controller and shows a tip with the acting
 * side and its action points. When the tip closes it calls PlayerAct and raises the start event
 * for that side. End applies the turn-begin buffs.
 */
using UnityEngine;

public class BattleTurnTipHandler : BattleHandler
{
	private BattleTurnTip turnTip;
	private BattleController battleController;

	public override void Begin(BattleController battleController)
	{
		this.battleController = battleController;
		battleController.selectedCard = null;
		battleController.hoverCard = null;
		battleController.targetTile = null;
		battleController.activeSkill = null;
		battleController.activeSkillData = null;
		turnTip = BattleTurnTip.Create(battleController.GetActionPlayer().side, battleController.GetActionPlayer().ap);
		turnTip.Closed.AddListener(OnTurnTipClosed);
    }

    void OnTurnTipClosed()
    {
		BattleController battleController = this.battleController;
		battleController.PlayerAct();
		Player.Side side = battleController.GetActionPlayer().side;
		if (side == Player.Side.Self)
		{
			battleController.MyTurnStartEvent.Invoke();
		}
		else if (side == Player.Side.Enemy)
		{
			battleController.EnemyTurnStartEvent.Invoke();
		}
    }

	public override void FixedUpdate(BattleController battleController)
	{
        // The implicit bool check is false once the tip object is destroyed, so the close is also
        // handled when it goes away without raising Closed.
        if (!turnTip)
        {
            OnTurnTipClosed();
        }
    }

    public override void End(BattleController battleController)
	{
        this.battleController = null;
        if (turnTip != null)
        {
            turnTip.Closed.RemoveListener(OnTurnTipClosed);
        }
		battleController.GetBuffManager().EffectBuff(BuffData.Opportune.TurnBegin, battleController, null);
	}
}
