/// <summary>
/// Has the player flip a card. Begin listens for card flips, calls PlayerAct, picks the first own
/// card for which IsPositive is false, and shows a grid-masked tip that points at its tile using
/// the side and content fields. The tip's callback sends a flip message for that card. The first
/// CardFlipEvent, whichever card it carries, unsubscribes and sets the tutorial to next. Subclasses
/// set these fields in their constructor, before Begin reads them.
/// </summary>
public class TutoFirstFlipHandler : TutoHandler {
    private TutorialManager tutoManager;
    private Card card;
    // the tip's words and the state that follows the flip (TutoSecFlipHandler has its own)
    protected TutorialTip.Side side = TutorialTip.Side.None;
    protected string content = string.Empty;
    protected TutorialManager.State next = TutorialManager.State.CardIntro;

    public override void Begin(TutorialManager tutoManager) {
        this.tutoManager = tutoManager;
        BattleController battleController = tutoManager.GetBattleController();
        battleController.CardFlipEvent.AddListener(OnCardFlip);
        battleController.PlayerAct();

        card = battleController.GetPlayer(Player.Side.Self).cardList.Find(c => !c.IsPositive());
        TutorialTip tutoTip = TutorialTip.Create(FlipCard);
        tutoTip.SetMask(TutorialTip.TutoMask.Grid);
        tutoTip.SetContent(side, content);
        tutoTip.SetFingerPos(card.tile.position);
    }

    private void FlipCard() {
        tutoManager.GetBattleController().GetMessageManager().SendFlipMessage(card);
    }

    private void OnCardFlip(Card card) {
        tutoManager.GetBattleController().CardFlipEvent.RemoveListener(OnCardFlip);
        tutoManager.SetState(next);
    }

    public override void End(TutorialManager tutoManager) {
        this.tutoManager = null;
    }
}
