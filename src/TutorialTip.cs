/*
 * Pooled tutorial overlay with a highlight mask, a character speech tip that types out its text,
 * and an optional finger marker. Create reuses one static tip and parents it under the battle
 * canvas unless another parent is given. It resets the tip and stores a callback that runs when
 * the close finishes. The first click finishes the typing and a later click closes the tip. Remove
 * drops the callback and destroys the tip.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class TutorialTip : Panel {
    public enum TutoMask
    {
        None = 0,
        MyHp,
        MyMp,
        MyAp,
        Grid,
        CardBtns,
    }

    public enum Side {
        None = 0,
        Left,
        Right,
        Bottom,
        Top
    }
    public Animator tutoMaskAnim;
    public Animator charTipAnim;
    public Text contentTxt;
    public GameObject contentArrow;
    public RectTransform fingerTrans;

    private int index;
    private string content;
    private float lastUpdateTime;
    private CallBackUtil.SimpleCallBack callBack;

    private static TutorialTip currentTip;

    private void Awake() {
        Closed.AddListener(OnCloseComplete);
    }

    private void OnDestroy() {
        Closed.RemoveListener(OnCloseComplete);
    }

    public void SetMask(TutoMask mask) {
        if (mask == TutoMask.None)
        {
            tutoMaskAnim.gameObject.SetActive(false);
        }
        else
        {
            tutoMaskAnim.gameObject.SetActive(true);
            // Animator state names come from the enum name; for example, MyAp plays MaskMyAp.
            tutoMaskAnim.Play("Mask" + mask.ToString(), 0, 0f);
        }
    }

    public void SetContent(Side side, string content) {
        this.content = content;
        if (side == Side.None)
        {
            charTipAnim.gameObject.SetActive(false);
        }
        else
        {
            charTipAnim.gameObject.SetActive(true);
            // Likewise, Side.Left plays CharTipLeft. The text is cleared and the index reset, so
            // FixedUpdate types the new content from the start.
            charTipAnim.Play("CharTip" + side.ToString(), 0, 0f);
            contentTxt.text = string.Empty;
            index = 0;
            contentArrow.SetActive(false);
        }
    }

    public void OnClick() {
        if (index < content.Length) {
            index = content.Length;
            contentTxt.text = content;
            contentArrow.SetActive(true);
        }
        else
        {
            Close();
        }
    }

    public void SetFingerPos(Vector2 pos) {
        fingerTrans.gameObject.SetActive(true);
        fingerTrans.anchoredPosition = pos;
    }

    public void OnFingerClick() {
        Close();
    }

    private void OnCloseComplete() {
        // Detaches from the canvas before running the callback, which may call Create and parent
        // the same tip again.
        transform.SetParent(null);
        if (callBack != null) {
            callBack();
        }
    }

    private void FixedUpdate() {
        // Reveals one character every 0.05 seconds of game time, so a 40-character text takes
        // about 2 seconds.
        if (index < content.Length && (GameTime.time - lastUpdateTime) > 0.05f) {
            lastUpdateTime = GameTime.time;
            string str = content.Substring(index,1);
            // Rich-text markup is revealed whole. From a '<', the index walks to the second '>',
            // covering the opening and closing tags of something like <b>word</b>, so a
            // half-written tag never shows.
            if (str.Equals("<")) {
                int tagClosedCount = 0;
                while (tagClosedCount < 2 && index < content.Length) {
                    index++;
                    str = content.Substring(index, 1);
                    if (str.Equals(">")) {
                        tagClosedCount++;
                    }
                }
            }
            index++;
            contentTxt.text = content.Substring(0, index);
            if (index >= content.Length) {
                contentArrow.SetActive(true);
            }
        }
    }

    public static TutorialTip Create(CallBackUtil.SimpleCallBack callBack, Transform parent = null) {
        if (currentTip == null)
        {
            currentTip = GameObjectPool.Instantiate<TutorialTip>("Prefabs/UI/TutorialTip", null);
        }
        if (parent == null)
        {
            parent = BattleCanvas.GetInstance().transform;
        }
        PopUpManager.AddToCanvas(currentTip.gameObject, parent);
        (currentTip.transform as RectTransform).anchoredPosition = Vector2.zero;
        currentTip.Enable();
        currentTip.callBack = callBack;
        // The finger stays hidden unless SetFingerPos is called for this tip.
        currentTip.fingerTrans.gameObject.SetActive(false);
        currentTip.Show();
        return currentTip;
    }

    public static void Remove() {
        if (currentTip != null) {
            // The callback is cleared before destroying, so no further step is chained from this
            // tip.
            currentTip.callBack = null;
            Destroy(currentTip.gameObject);
        }
    }
}
