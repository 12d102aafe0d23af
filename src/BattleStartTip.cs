/*
 * Shows one "battle start" banner over the battle canvas and plays a start sound. Create reuses
 * the live instance held in currentPanel or instantiates a new one. Closing destroys the object,
 * and OnDestroy clears currentPanel, so the next Create builds a fresh banner.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleStartTip : Panel
{
    private static BattleStartTip currentPanel;

    void Awake()
    {
        titleTxt.text = Language.GetStr("Battle", "start");
        Closed.AddListener(CloseComplete);
    }

    public override void Show()
    {
        base.Show();
        SoundManager.PlayEffect("SE_START");
    }

    void OnDestroy()
    {
        Closed.RemoveAllListeners();
        currentPanel = null;
    }

    void CloseComplete()
    {
        Destroy(gameObject);
    }

    public static BattleStartTip Create()
    {
        if (currentPanel == null)
        {
            currentPanel = GameObjectPool.Instantiate<BattleStartTip>("Prefabs/Battle/BattleStartTip");
        }
        else
        {
            // Only reached while the previous banner still exists, for example while it is still
            // closing.
            currentPanel.Enable();
        }
        PopUpManager.AddToCanvas(currentPanel.gameObject, BattleCanvas.GetInstance().transform);
        currentPanel.Show();
        return currentPanel;
    }
}
