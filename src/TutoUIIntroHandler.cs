/*
 * Runs the UI introduction step of the tutorial as a chain of tips about the player's hp, mp, ap
 * and the grid. Begin waits for the player's turn to start. It then hides the pause button, plays
 * a tutorial conversation and holds the battle in WaitMsg. Each tip is created with the next step
 * as its close callback, so tapping through one tip opens the next. The last step shows the ap
 * fireballs again and moves the tutorial manager to FirstFlip.
 */
using UnityEngine;

public class TutoUIIntroHandler : TutoHandler {
    private TutorialManager tutoManager;

    public override void Begin(TutorialManager tutoManager) {
        this.tutoManager = tutoManager;
        tutoManager.GetBattleController().MyTurnStartEvent.AddListener(ShowHelloTalk);
    }

    private void ShowHelloTalk() {
        // Removes itself first, so later turn starts do not restart the intro.
        tutoManager.GetBattleController().MyTurnStartEvent.RemoveListener(ShowHelloTalk);
        BattleCanvas.GetInstance().pauseBtn.gameObject.SetActive(false);
        // ShowMyHp is passed as the conversation's callback and starts the tip chain.
        ConversationManager.CheckOpportune(ConversationData.Opportune.Tutorial, "2", ShowMyHp);
        tutoManager.GetBattleController().SetState(BattleController.State.WaitMsg);
    }
    
    private void ShowMyHp() {
        // The ap fireballs stay hidden through the hp and mp tips and are shown again from
        // ShowMyAp.
        BattleCanvas.GetInstance().battleUI.fireBallContainer.Display(false);

        TutorialTip tutoTip = TutorialTip.Create(ShowMyMp);
        tutoTip.SetMask(TutorialTip.TutoMask.MyHp);
        tutoTip.SetContent(TutorialTip.Side.Right, Language.GetStr("Tutorial", "myHp"));
        
        Vector3 tipPos = tutoManager.GetBattleController().GetPlayer(Player.Side.Self).hero.hpText.transform.position;
        // The character tip sits 5 units right of the hp text. The ap tips below use 5 units left
        // of the ap text, to match their Left side.
        tipPos.x += 5f;
        tutoTip.charTipAnim.transform.position = tipPos;
    }

    private void ShowMyMp() {
        TutorialTip tutoTip = TutorialTip.Create(ShowMyMpFromFlip);
        tutoTip.SetMask(TutorialTip.TutoMask.MyMp);
        tutoTip.SetContent(TutorialTip.Side.Right, Language.GetStr("Tutorial", "myMp"));

        // The mp tips reuse the hp text position for the character tip.
        Vector3 tipPos = tutoManager.GetBattleController().GetPlayer(Player.Side.Self).hero.hpText.transform.position;
        tipPos.x += 5f;
        tutoTip.charTipAnim.transform.position = tipPos;
    }

    private void ShowMyMpFromFlip() {
        TutorialTip tutoTip = TutorialTip.Create(ShowMyMpEachTurn);
        tutoTip.SetMask(TutorialTip.TutoMask.MyMp);
        tutoTip.SetContent(TutorialTip.Side.Right, Language.GetStr("Tutorial", "myMp2"));

        Vector3 tipPos = tutoManager.GetBattleController().GetPlayer(Player.Side.Self).hero.hpText.transform.position;
        tipPos.x += 5f;
        tutoTip.charTipAnim.transform.position = tipPos;
    }

    private void ShowMyMpEachTurn() {
        TutorialTip tutoTip = TutorialTip.Create(ShowMyAp);
        tutoTip.SetMask(TutorialTip.TutoMask.MyMp);
        tutoTip.SetContent(TutorialTip.Side.Right, Language.GetStr("Tutorial", "myMp3"));

        Vector3 tipPos = tutoManager.GetBattleController().GetPlayer(Player.Side.Self).hero.hpText.transform.position;
        tipPos.x += 5f;
        tutoTip.charTipAnim.transform.position = tipPos;
    }

    private void ShowMyAp() {
        BattleCanvas.GetInstance().battleUI.fireBallContainer.Display(true);

        TutorialTip tutoTip = TutorialTip.Create(ShowMyApUsedUp);
        tutoTip.SetMask(TutorialTip.TutoMask.MyAp);
        tutoTip.SetContent(TutorialTip.Side.Left, Language.GetStr("Tutorial", "myAp"));

        Vector3 tipPos = tutoManager.GetBattleController().GetPlayer(Player.Side.Self).hero.apTxt.transform.position;
        tipPos.x -= 5f;
        tutoTip.charTipAnim.transform.position = tipPos;
    }

    private void ShowMyApUsedUp() {
        // Visibility is set again here, so this step does not depend on the one before it.
        BattleCanvas.GetInstance().battleUI.fireBallContainer.Display(true);

        TutorialTip tutoTip = TutorialTip.Create(ShowGrid);
        tutoTip.SetMask(TutorialTip.TutoMask.MyAp);
        tutoTip.SetContent(TutorialTip.Side.Left, Language.GetStr("Tutorial", "myAp2"));

        Vector3 tipPos = tutoManager.GetBattleController().GetPlayer(Player.Side.Self).hero.apTxt.transform.position;
        tipPos.x -= 5f;
        tutoTip.charTipAnim.transform.position = tipPos;
    }

    private void ShowGrid() {
        // The fireballs are hidden again for the two grid tips.
        BattleCanvas.GetInstance().battleUI.fireBallContainer.Display(false);

        TutorialTip tutoTip = TutorialTip.Create(ShowGridFlip);
        tutoTip.SetMask(TutorialTip.TutoMask.Grid);
        tutoTip.SetContent(TutorialTip.Side.Bottom, Language.GetStr("Tutorial", "grid"));

        // Grid tips anchor the character tip at the hero's buff tip transform, with no offset.
        Vector3 tipPos = tutoManager.GetBattleController().GetPlayer(Player.Side.Self).hero.buffTipTrans.position;
        tutoTip.charTipAnim.transform.position = tipPos;
    }

    private void ShowGridFlip() {
        TutorialTip tutoTip = TutorialTip.Create(StartFlip);
        tutoTip.SetMask(TutorialTip.TutoMask.Grid);
        tutoTip.SetContent(TutorialTip.Side.Bottom, Language.GetStr("Tutorial", "grid2"));

        Vector3 tipPos = tutoManager.GetBattleController().GetPlayer(Player.Side.Self).hero.buffTipTrans.position;
        tutoTip.charTipAnim.transform.position = tipPos;
    }

    private void StartFlip() {
        BattleCanvas.GetInstance().battleUI.fireBallContainer.Display(true);
        // Changing state ends this handler through TutorialManager.SetState. That call runs End
        // here and then begins the FirstFlip handler if one exists.
        tutoManager.SetState(TutorialManager.State.FirstFlip);
    }

    public override void End(TutorialManager tutoManager) {
        // Drops the manager reference; the handler object itself stays cached by the manager.
        this.tutoManager = null;
    }
}
