/*
 * Shows the main UI, hides the battle canvas and plays the main music. When the map panel raises
 * its battle-start event, the game moves to BattleLoad.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameMainUIHandler : GameHandler
{
    private GameController gameController;
    public GameMainUIHandler() { }

    public override void Begin(GameController gameController)
    {
        this.gameController = gameController;
        gameController.mainUI.gameObject.SetActive(true);
        gameController.mainUI.mapPanel.BattleStartEvent.AddListener(StartBattle);
        View currentView = gameController.mainUI.viewStack.currentView;
        if (currentView != null)
        {
            currentView.Show();
        }

        BattleCanvas.GetInstance().gameObject.SetActive(false);
        SoundManager.PlayBackground("main");
    }

    void StartBattle() {
        gameController.SetState(GameController.State.BattleLoad);
    }

    public override void End(GameController gameController)
    {
        this.gameController = null;
        // Removes the listener added in Begin through the parameter, because the field was cleared
        // just above.
        gameController.mainUI.mapPanel.BattleStartEvent.RemoveListener(StartBattle);
    }
}
