/*
 * Waits for the enemy hero to be hit, then shows a tip beside its hp text; the tip's callback
 * shows the pause button again and removes the tutorial.
 */
using UnityEngine;

public class TutoGuildHitHandler : TutoHandler {
    private TutorialManager tutoManager;

    public override void Begin(TutorialManager tutoManager) {
        this.tutoManager = tutoManager;
        tutoManager.GetBattleController().HeroHitEvent.AddListener(ShowGuildHit);
    }

    private void ShowGuildHit(Card hero) {
        // Hits on the player's own hero return early and keep the listener, so the tip waits for
        // an enemy hit.
        if (hero.side != Player.Side.Enemy) {
            return;
        }
        tutoManager.GetBattleController().HeroHitEvent.RemoveListener(ShowGuildHit);

        TutorialTip tutoTip = TutorialTip.Create(EndTutorial);
        tutoTip.SetMask(TutorialTip.TutoMask.None);
        tutoTip.SetContent(TutorialTip.Side.Left, Language.GetStr("Tutorial", "guildHit"));

        Vector3 tipPos = hero.hpText.transform.position;
        // The tip sits 5 units left of the hp text, matching the Left side given to its content.
        tipPos.x -= 5f;
        tutoTip.charTipAnim.transform.position = tipPos;
    }

    private void EndTutorial() {
        BattleCanvas.GetInstance().pauseBtn.gameObject.SetActive(true);
        tutoManager.Remove();
    }

    public override void End(TutorialManager tutoManager) {
        this.tutoManager = null;
    }
}
