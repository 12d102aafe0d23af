/// <summary>
/// Reruns the flip step with a bottom tip, then continues to CardInfo.
/// </summary>
public class TutoSecFlipHandler : TutoFirstFlipHandler {
    public TutoSecFlipHandler() {
        side = TutorialTip.Side.Bottom;
        content = Language.GetStr("Tutorial", "secFlip");
        next = TutorialManager.State.CardInfo;
    }
}
