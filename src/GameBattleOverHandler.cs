/*
 * Runs after a battle ends. It shows the result panel, after a map-win conversation check when the
 * player won, and returns to the main UI once the result panel and any chest panel have closed.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 战斗结束处理
/// </summary>
public class GameBattleOverHandler : GameHandler
{
    private GameController gameController;
    private BattleResultPanel battleResultPanel;

    public GameBattleOverHandler() { }

    public override void Begin(GameController gameController)
    {
        this.gameController = gameController;
        BattleController battleController = gameController.GetBattleController();
        // On a win, the panel waits for the conversation check on the current map level, which
        // calls CreateResultPanel when it is done; otherwise the panel appears at once.
        if (battleController.winSide == Player.Side.Self) {
            int mapId = ConfigHelper.GetManager<MapLevelManager>().currentMapLevel.GetId();
            ConversationManager.CheckOpportune(ConversationData.Opportune.MapLevelWin, mapId.ToString(), CreateResultPanel);
        } else {
            CreateResultPanel();
        }
    }

    private void CreateResultPanel() {
        battleResultPanel = BattleResultPanel.Create(gameController.GetBattleController());
        battleResultPanel.WillClose.AddListener(OnResultPanelClose);
    }

    private void OnResultPanelClose() {
        battleResultPanel.WillClose.RemoveListener(OnResultPanelClose);
        // If a chest panel was opened from the results, the switch to the main UI also waits for
        // that panel to close.
        if (battleResultPanel.chestOpenPanel != null) {
            battleResultPanel.chestOpenPanel.Closed.AddListener(OnChestOpenPanelClose);
            battleResultPanel = null;
        } else {
            OnChestOpenPanelClose();
        }
    }

    private void OnChestOpenPanelClose() {
        gameController.SetState(GameController.State.MainUI);
    }

	public override void End(GameController gameController)
    {
        this.gameController = null;
	}
}
