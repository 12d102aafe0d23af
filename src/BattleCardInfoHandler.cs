/// <summary>
/// Shows the info panel for the selected card and records whether the player picked move/attack,
/// the card's skill or nothing. When the panel closes, either pick leads to target selection and no
/// pick returns to input. End removes the panel listeners.
/// </summary>
public class BattleCardInfoHandler : BattleHandler
{
	public enum Selection
	{
		None,
		MovAtk,
		Skill
	}

	private BattleController battleController;
	private BattleCardInfoPanel cardPanel;
	private Selection selection;

	public override void Begin(BattleController battleController)
	{
		this.battleController = battleController;
		Card card = this.battleController.selectedCard;
		// The panel gets the owner of the card, which can be either side.
		Player player = this.battleController.GetPlayer(card.side);
		cardPanel = BattleCardInfoPanel.Create(card, player);
		cardPanel.MovAtkSelectedEvent.AddListener(OnSelectedMovAtk);
		cardPanel.SkillSelectedEvent.AddListener(OnSelectedSkill);
		cardPanel.Closed.AddListener(OnClosed);
		selection = Selection.None;
		SoundManager.PlayEffect("SE_CARD_SLIDE_20_02");
	}

	void OnSelectedMovAtk()
	{
		// Clearing activeSkill makes target selection show move and attack tiles rather than skill
		// tiles.
		battleController.activeSkill = null;
		selection = Selection.MovAtk;
	}

	void OnSelectedSkill()
	{
		Skill skill = battleController.selectedCard.skill;
		battleController.activeSkill = skill;
		selection = Selection.Skill;
	}

	void OnClosed()
	{
		switch (selection)
		{
		case Selection.MovAtk:
		case Selection.Skill:
			battleController.SetState(BattleController.State.SelectTarget);
			break;
		case Selection.None:
			battleController.SetState(BattleController.State.Input);
			break;
		}
	}

	public override void End(BattleController battleController)
    {
		if (cardPanel != null)
		{
			cardPanel.MovAtkSelectedEvent.RemoveListener(OnSelectedMovAtk);
			cardPanel.SkillSelectedEvent.RemoveListener(OnSelectedSkill);
			cardPanel.Closed.RemoveListener(OnClosed);
			cardPanel = null;
		}
		this.battleController = null;
    }
}
