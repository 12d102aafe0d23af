/*
 * The static helpers open at most one replay pop-up and close every open one. The replay button
 * restarts playback of the recorded battle on the scene's battle controller.
 */
using UnityEngine;

public class ReplayPanel : PopUpPanel
{
    public static void Show()
    {
        // FindObjectOfType sees only active objects, so an inactive panel does not stop a new one
        // from opening.
        if (Object.FindObjectOfType<ReplayPanel>() == null)
        {
            PopUpManager.AddPopUp<ReplayPanel>("Prefabs/UI/ReplayPanel").Open();
        }
    }

    public static void Hide()
    {
        var panels = Object.FindObjectsOfType<ReplayPanel>();
        for (int i = 0; i < panels.Length; i++)
        {
            PopUpManager.ClosePopUp(panels[i]);
        }
    }

    public void OnReplayClick()
    {
        var battleController = Object.FindObjectOfType<GameController>().GetBattleController();
        battleController.GetReplayManager().StartReplay(battleController);
    }
}
