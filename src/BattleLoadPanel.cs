/*
 * Pooled loading screen that shows the opponent's witch title, name and character at the top and
 * the player's at the bottom, then plays the loaded animation. SetInfo removes any characters left
 * from an earlier use before creating new ones. Closing removes them again and disables the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BattleLoadPanel : Panel {
    public Text loadingTxt;

    public WitchChar topChar;
    public Text topTitleTxt;
    public Text topNameTxt;
    public Transform topWitchContainer;

    public WitchChar bottomChar;
    public Text bottomTitleTxt;
    public Text bottomNameTxt;
    public Transform bottomWitchContainer;

    /// <summary>
    /// Single instance that Create reuses across battles.
    /// </summary>
    private static BattleLoadPanel currentPanel;

    private void Awake() {
        Closed.AddListener(CloseComplete);
    }

    public void SetInfo(string myWitchId, string oppWitchId) {
        // Clearing first keeps a reused panel from stacking a second pair of characters.
        ClearChar();
        WitchManager witchManager = ConfigHelper.GetManager<WitchManager>();
        WitchData oppWitchData = witchManager.GetData(oppWitchId);
        topTitleTxt.text = oppWitchData.GetTitle();
        topNameTxt.text = oppWitchData.GetName();
        topChar = WitchChar.NewInstance(oppWitchId, topWitchContainer);
        // The two characters get mirrored conversation states: left for the opponent and right for
        // the player.
        topChar.state = WitchChar.State.ConversationLeft;

        WitchData myWitchData = witchManager.GetData(myWitchId);
        bottomTitleTxt.text = myWitchData.GetTitle();
        bottomNameTxt.text = myWitchData.GetName();
        bottomChar = WitchChar.NewInstance(myWitchId, bottomWitchContainer);
        bottomChar.state = WitchChar.State.ConversationRight;

        Animator anim = GetComponent<Animator>();
        // Restarts the animation from time zero on layer 0, so a reused panel plays it again.
        anim.Play("BattleLoaded", 0, 0f);
    }

    private void ClearChar() {
        if (topChar != null) {
            topChar.Remove();
            topChar = null;
        }
        if (bottomChar != null) {
            bottomChar.Remove();
            bottomChar = null;
        }
    }

    private void CloseComplete() {
        ClearChar();
        Disable();
    }

    public static BattleLoadPanel Create() {
        if (currentPanel == null) {
            currentPanel = GameObjectPool.Instantiate<BattleLoadPanel>("Prefabs/Battle/BattleLoadPanel", null);
        } else {
            currentPanel.Enable();
        }
        PopUpManager.AddToCanvas(currentPanel.gameObject, null);
        currentPanel.Show();
        return currentPanel;
    }
}
