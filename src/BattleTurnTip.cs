/*
 * Shows whose turn begins and how many action points that side has. Unlike BattleStartTip, closing
 * only disables the object, so Create normally re-enables the instance held in currentPanel. Init
 * recolours and relabels it for the given side on every Create.
 */
using UnityEngine;
using UnityEngine.UI;


public class BattleTurnTip : Panel
{
    public Color[] circleBigColors;
    public Color[] circleSmallColors;
    public Color[] txtColors;
    public Image circleBig;
    public Image circleSmall;
    public Outline titleOutline;
    public Text descTxt;
    public Outline descOutline;
    
    static BattleTurnTip currentPanel;

    void Awake()
    {
        Closed.AddListener(CloseComplete);
    }

    void OnDestroy()
    {
        Closed.RemoveAllListeners();
        currentPanel = null;
    }

    void Init(Player.Side side, int ap)
    {
        // The side's enum value indexes all three colour arrays, so each array needs an entry for
        // every side value.
        int index = (int)side;
        circleBig.color = circleBigColors[index];
        circleSmall.color = circleSmallColors[index];
        titleOutline.effectColor = txtColors[index];
        descOutline.effectColor = txtColors[index];
        titleTxt.text = side == Player.Side.Self ? Language.GetStr("Battle", "myTurnTip") : Language.GetStr("Battle", "enemyTurnTip");
        // For example, an ap of 3 replaces "%NUM%" in the localized text with "3".
        descTxt.text = Language.GetStr("Battle", "turnApTip").Replace("%NUM%", ap.ToString());
    }

    void CloseComplete()
    {
        Disable();
    }

    public static BattleTurnTip Create(Player.Side side, int ap)
    {
        if (currentPanel == null)
        {
            currentPanel = GameObjectPool.Instantiate<BattleTurnTip>("Prefabs/Battle/BattleTurnTip");
        }
        else
        {
            currentPanel.Enable();
        }
        PopUpManager.AddToCanvas(currentPanel.gameObject, BattleCanvas.GetInstance().transform);
        currentPanel.Init(side, ap);
        currentPanel.Show();
        return currentPanel;
    }



}
