/// <summary>
/// On entry it hands the active skill, target tile and skill data to the skill manager, then ends
/// the player's action once no effect is in progress.
/// </summary>
public class BattleSkillHandler : BattleHandler
{
	private EffectManager effectManager;

	public override void Begin(BattleController battleController)
	{
		effectManager = ConfigHelper.GetManager<EffectManager> ();
		battleController.GetSkillManager().HandleSkill(battleController.activeSkill,
			battleController.targetTile, battleController.activeSkillData, battleController);
	}

	public override void FixedUpdate(BattleController battleController)
	{
		if (!effectManager.HasProgressEffect ()) {
			battleController.PlayerActEnd();
		}
	}

	public override void End(BattleController battleController)
	{
		this.effectManager = null;
	}
}
