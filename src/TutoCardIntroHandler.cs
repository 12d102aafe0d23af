/// <summary>
/// Shows one tip when the player's turn next starts. It unsubscribes first so it runs once, holds
/// the battle in WaitMsg and places the tip, without a mask, over the first own card for which
/// IsPositive is true. The tip's callback sets the tutorial state to SecFlip.
/// </summary>
public class TutoCardIntroHandler : TutoHandler {
    private TutorialManager tutoManager;

    public override void Begin(TutorialManager tutoManager) {
        this.tutoManager = tutoManager;
        tutoManager.GetBattleController().MyTurnStartEvent.AddListener(ShowCardIntro);
    }

    private void ShowCardIntro() {
        BattleController battleController = tutoManager.GetBattleController();
        battleController.MyTurnStartEvent.RemoveListener(ShowCardIntro);
        battleController.SetState(BattleController.State.WaitMsg);

        Card card = battleController.GetPlayer(Player.Side.Self).cardList.Find(c => c.IsPositive());
        TutorialTip tutoTip = TutorialTip.Create(StartSecFlip);
        tutoTip.SetMask(TutorialTip.TutoMask.None);
        tutoTip.SetContent(TutorialTip.Side.Bottom, Language.GetStr("Tutorial", "cardIntro"));
        tutoTip.charTipAnim.transform.position = card.transform.position;
    }

    private void StartSecFlip() {
        tutoManager.SetState(TutorialManager.State.SecFlip);
    }

    public override void End(TutorialManager tutoManager) {
        this.tutoManager = null;
    }
}
