/*
 * Exposes the most recently awakened battle canvas through a static accessor and caches its
 * RectTransform. The accessor returns null once that canvas is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleCanvas : MonoBehaviour
{
    private static BattleCanvas instance;

    public RectTransform rectTrans;
    public Transform container;
    public BattleUI battleUI;
    public Button pauseBtn;

    public static BattleCanvas GetInstance()
    {
        return instance;
    }

    public BattleCanvas() { }

    void Awake()
    {
        instance = this;
        rectTrans = GetComponent<RectTransform>();
    }

    void OnDestroy()
    {
        // The check keeps an older canvas that is being destroyed from clearing a newer one that
        // already replaced it.
        if (BattleCanvas.instance == this)
        {
            BattleCanvas.instance = null;
        }
    }
}
