/// <summary>
/// Hands ConversationManager the tutorial opportune with key "1" and a callback that sets the
/// tutorial to UIIntro; End drops the manager reference.
/// </summary>
public class TutoFirstTalkHandler : TutoHandler {
    private TutorialManager tutoManager;

    public override void Begin(TutorialManager tutoManager) {
        this.tutoManager = tutoManager;
        ConversationManager.CheckOpportune(ConversationData.Opportune.Tutorial, "1", StartUIIntro);
    }

    private void StartUIIntro() {
        tutoManager.SetState(TutorialManager.State.UIIntro);
    }

    public override void End(TutorialManager tutoManager) {
        this.tutoManager = null;
    }
}
