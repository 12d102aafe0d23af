/*
 * Pooled picker that shows one selectable item for each crystal the player has, reports the chosen
 * value through SelectCrystalEvent and then closes. Create reuses the static instance, and closing
 * disables it.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleCrystalPanel : Panel {
    public Transform itemContainer;

    public GameIntEvent SelectCrystalEvent = new GameIntEvent();

    public static BattleCrystalPanel currentPanel;

    private void Awake() {
        Closed.AddListener(CloseComplete);
    }

    private void OnDestroy() {
        SelectCrystalEvent.RemoveAllListeners();
        Closed.RemoveAllListeners();
    }

    public void SelectValue(int value) {
        SelectCrystalEvent.Invoke(value);
        Close();
    }

    private void SetMax(int value) {
        for (int i = 0; i < itemContainer.childCount; i++) {
            // Children from index value onward are hidden. For example, 3 crystals leaves the
            // first three items shown and hides the rest.
            itemContainer.GetChild(i).gameObject.SetActive(i < value);
        }
    }

    private void CloseComplete() {
        Disable();
    }

    public static BattleCrystalPanel Create(Player player) {
        if (currentPanel == null) {
            currentPanel = GameObjectPool.Instantiate<BattleCrystalPanel>("Prefabs/Battle/BattleCrystalPanel", null);
        } else {
            currentPanel.Enable();
        }
        PopUpManager.AddToCanvas(currentPanel.gameObject, null);
        currentPanel.SetMax(player.crystal);
        currentPanel.Show();
        return currentPanel;
    }
}
