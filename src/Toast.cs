/*
 * Shows a short message that closes itself after duration seconds of GameTime. One instance is
 * created on first use from the ToastPanel prefab and then reused. MakeText resets the text and
 * start time, reactivates and reparents the instance, and opens it. Update calls Close once time
 * runs out, and Remove only deactivates the object so the next MakeText can reuse it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Toast : PopUpPanel
{
    private static Toast instance;

    public Text txt;
    public Animator animator;
    public float duration = 2.0f;
    public float startTime;
    private bool isClosing;

    public Toast() { }

    void Update()
    {
        // isClosing keeps Close from being called every frame while the hide animation plays. With
        // startTime 10 and duration 2, Close runs once at time 12.
        if (!isClosing && GameTime.time >= startTime + duration)
        {
            isClosing = true;
            Close();
        }
    }

    void OnDestroy()
    {
        // Clearing the static reference lets the next MakeText create a fresh instance after this
        // one is destroyed.
        instance = null;
    }

    public override void Remove()
    {
        gameObject.SetActive(false);
    }

    public static Toast MakeText(string text)
    {
        if (instance == null)
        {
            var go = Object.Instantiate(Resources.Load<GameObject>("Prefabs/UI/ToastPanel"));
            instance = go.GetComponent<Toast>();
        }
        instance.txt.text = text;
        instance.startTime = GameTime.time;
        instance.gameObject.SetActive(true);
        PopUpManager.AddToCanvas(instance.gameObject);
        instance.Open();
        // Reset after Open so that a toast shown while a previous one was closing gets its own
        // full duration.
        instance.isClosing = false;
        return instance;
    }
}
