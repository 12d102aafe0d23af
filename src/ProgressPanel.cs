/*
 * Shows a single busy indicator whose text gains trailing dots, growing from zero to five and
 * starting over, once per second of GameTime. Show reuses an existing panel and closes any extras,
 * or creates one through PopUpManager. Hide closes every panel it finds.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ProgressPanel : PopUpPanel
{
    public Text uiText;

    private string text;
    private int count;
    private float lastUpdateTime;

    public ProgressPanel() { }

    public void SetText(string text)
    {
        // null becomes an empty string, and count is reset so the dots start again from none.
        uiText.text = this.text = text == null ? string.Empty : text;
        this.count = 0;
    }

    void FixedUpdate()
    {
        var time = GameTime.time;

        // Runs only when the whole-second part of the time changes: a lastUpdateTime of 3.9 and a
        // time of 4.1 trigger an update, and with count 7 the text gets 7 % 6 = 1 dot.
        if (Mathf.Floor(time) != Mathf.Floor(lastUpdateTime)) {
            var str = "";
            var n = count % 6;
            count++;
            for (int i = 0; i < n; i++)
            {
                str += ".";
            }
            uiText.text = text + str;
            lastUpdateTime = time;
        }
    }

    public static void Show(string text = null)
    {
        ProgressPanel panel = null;
        var panels = UnityEngine.Object.FindObjectsOfType<ProgressPanel>();
        if (panels.Length == 0)
        {
            panel = PopUpManager.AddPopUp<ProgressPanel>("Prefabs/UI/ProgressPanel");
        }
        else
        {
            panel = panels[0];
            // The first panel found is kept and the others are closed, so only one indicator
            // remains.
            for (int i = 1; i < panels.Length; i++)
            {
                panels[i].Close();
            }
        }
        panel.SetText(text);
        panel.Open();
    }

    public static void Hide()
    {
        var panels = UnityEngine.Object.FindObjectsOfType<ProgressPanel>();
        for (int i = 0; i < panels.Length; i++)
        {
            panels[i].Close();
        }
    }
}
