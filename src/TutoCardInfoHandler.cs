/// <summary>
/// Walks the player through one card's details across two tips. Begin waits for the player's turn
/// to start; the handler then unsubscribes so this runs once, holds the battle in WaitMsg, stores
/// the first own card for which IsPositive is true, and points at that card's tile under a grid
/// mask. The first tip's callback selects the stored card and switches the battle to CardInfo. The
/// second tip sits at movAtkBtn of the current BattleCardInfoPanel, and its callback moves the
/// tutorial to GuildHit.
/// </summary>
public class TutoCardInfoHandler : TutoHandler {
    private TutorialManager tutoManager;
    private Card card;

    public override void Begin(TutorialManager tutoManager) {
        this.tutoManager = tutoManager;
        tutoManager.GetBattleController().MyTurnStartEvent.AddListener(ShowCardTip);
    }

    private void ShowCardTip() {
        BattleController battleController = tutoManager.GetBattleController();
        battleController.MyTurnStartEvent.RemoveListener(ShowCardTip);
        battleController.SetState(BattleController.State.WaitMsg);

        card = battleController.GetPlayer(Player.Side.Self).cardList.Find(c => c.IsPositive());
        TutorialTip tutoTip = TutorialTip.Create(ShowCardInfo);
        tutoTip.SetMask(TutorialTip.TutoMask.Grid);
        tutoTip.SetContent(TutorialTip.Side.Bottom, Language.GetStr("Tutorial", "cardInfo"));
        tutoTip.charTipAnim.transform.position = card.transform.position;
        tutoTip.SetFingerPos(card.tile.position);
    }

    private void ShowCardInfo() {
        BattleController battleController = tutoManager.GetBattleController();
        battleController.selectedCard = card;
        battleController.SetState(BattleController.State.CardInfo);

        TutorialTip tutoTip = TutorialTip.Create(StartGuildHit);
        tutoTip.SetMask(TutorialTip.TutoMask.CardBtns);
        tutoTip.SetContent(TutorialTip.Side.Top, Language.GetStr("Tutorial", "cardBtns"));
        tutoTip.charTipAnim.transform.position = BattleCardInfoPanel.currentPanel.movAtkBtn.transform.position;
    }

    private void StartGuildHit() {
        tutoManager.SetState(TutorialManager.State.GuildHit);
    }

    public override void End(TutorialManager tutoManager) {
        this.tutoManager = null;
    }
}
