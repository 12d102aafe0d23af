public class TutoFirstFlipHandler : TutoHandler {
    private TutorialManager tutoManager;
    private Card card;

    public override void Begin(TutorialManager tutoManager) {
        this.tutoManager = tutoManager;
        BattleController battleController = tutoManager.GetBattleController();
        battleController.CardFlipEvent.AddListener(OnCardFlip);
        battleController.PlayerAct();

        card = battleController.GetPlayer(Player.Side.Self).cardList.Find(c => !c.IsPositive());
        TutorialTip tutoTip = TutorialTip.Create(FlipCard);
        tutoTip.SetMask(TutorialTip.TutoMask.Grid);
        tutoTip.SetContent(TutorialTip.Side.None, string.Empty);
        tutoTip.SetFingerPos(card.tile.position);
    }

    private void FlipCard() {
        tutoManager.GetBattleController().GetMessageManager().SendFlipMessage(card);
    }

    private void OnCardFlip(Card card) {
        tutoManager.GetBattleController().CardFlipEvent.RemoveListener(OnCardFlip);
        tutoManager.SetState(TutorialManager.State.CardIntro);
    }

    public override void End(TutorialManager tutoManager) {
        this.tutoManager = null;
    }
}
