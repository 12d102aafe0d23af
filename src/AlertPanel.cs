/*
 * Builds and runs a modal alert dialog. Show loads the AlertPanel prefab through
 * PopUpManager.AddPopUp, stores the choice flags and close handler, and fills in the title and
 * content. It then shows, hides and labels the yes, no and cancel buttons from those flags. Awake
 * looks up the child controls by path and wires each button to OnClick with its flag value. A
 * click builds an AlertCloseEvent, passes it to the handler, then asks PopUpManager to close the
 * panel. The OK choice shares the yes button, so the flags decide both its label and the value a
 * click reports.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlertPanel : PopUpPanel
{
    /// <summary>
    /// Bit flags that are OR-ed together; for example, YES | NO asks for a two-button dialog, and
    /// OnClick reports exactly one of them in AlertCloseEvent.detail.
    /// </summary>
    public const uint YES = 0x00001;
    public const uint NO = 0x00002;
    public const uint OK = 0x00004;
    public const uint CANCEL = 0x00008;

    /// <summary>
    /// Show sets this before any label setter can run, and each label setter only changes button
    /// text when its own flag is set here.
    /// </summary>
    public uint flags;
    protected string _okLabel;
    protected string _yesLabel;
    protected string _noLabel;
    protected string _cancelLabel;

    public Button okBtn;
    public Button yesBtn;
    public Button noBtn;
    public Button cancelBtn;
    public Text yesBtnText;
    public Text noBtnText;
    public Text cancelBtnText;

    public Transform titleContainer;
    public Text titleText;
    public Text contentText;
    protected float oldTextHeight;

    public delegate void AlertPanelCloseDelegate(AlertCloseEvent evt);

    protected AlertPanelCloseDelegate closeHandler;

    public object data;

    public AlertPanel() { }

    void Awake()
    {
        // Child paths must match the prefab. A missing YesBtn, NoBtn, CancelBtn, Title or
        // Container/Text child makes Find return null, and the chained GetComponent call then
        // throws.
        Transform Panel = transform.Find("Panel");
        yesBtn = Panel.Find("BtnContainer/YesBtn").GetComponent<Button>();
        noBtn = Panel.Find("BtnContainer/NoBtn").GetComponent<Button>();
        cancelBtn = Panel.Find("BtnContainer/CancelBtn").GetComponent<Button>();
        // OkBtn is optional in the prefab, so it is only assigned when present, and every later
        // use of okBtn checks it for null.
        if (Panel.Find("BtnContainer/OkBtn") != null) {
            okBtn = Panel.Find("BtnContainer/OkBtn").GetComponent<Button>();
        }
        yesBtnText = yesBtn.transform.Find("Text").GetComponent<Text>();
        noBtnText = noBtn.transform.Find("Text").GetComponent<Text>();
        cancelBtnText = cancelBtn.transform.Find("Text").GetComponent<Text>();
        titleContainer = Panel.Find("Title");
        titleText = Panel.Find("Title/Text").GetComponent<Text>();
        contentText = Panel.Find("Container/Text").GetComponent<Text>();

        // Each listener passes its own flag cast to int, so OnClick learns which button was
        // pressed without needing a separate handler per button.
        if (okBtn != null)
        {
            okBtn.onClick.AddListener(delegate ()
            {
                OnClick((int)OK);
            });
        }
        yesBtn.onClick.AddListener(delegate ()
        {
            OnClick((int)YES);
        });
        noBtn.onClick.AddListener(delegate ()
        {
            OnClick((int)NO);
        });
        cancelBtn.onClick.AddListener(delegate ()
        {
            OnClick((int)CANCEL);
        });
    }

    public string okLabel
    {
        get
        {
            return _okLabel;
        }
        set
        {
            _okLabel = value;
            // The OK choice is displayed on the yes button, so this setter writes yesBtnText.
            // Without OK in flags, only the stored string changes.
            if ((flags & OK) != 0)
            {
                yesBtnText.text = value;
            }
        }
    }

    public string yesLabel
    {
        get
        {
            return _yesLabel;
        }
        set
        {
            _yesLabel = value;
            if ((flags & YES) != 0)
            {
                yesBtnText.text = value;
            }
        }
    }

    public string noLabel
    {
        get
        {
            return _noLabel;
        }
        set
        {
            _noLabel = value;
            if ((flags & NO) != 0)
            {
                noBtnText.text = value;
            }
        }
    }

    public string cancelLabel
    {
        get
        {
            return _cancelLabel;
        }
        set
        {
            _cancelLabel = value;
            if ((flags & CANCEL) != 0)
            {
                cancelBtnText.text = value;
            }
        }
    }

    public virtual void OnClick(int detail)
    {
        // When OK is among the flags, the yes button stands for OK, so a yes click is reported as
        // OK; with flags = OK | CANCEL, pressing the yes button gives detail OK.
        if ((flags & OK) != 0 && detail == YES)
        {
            detail = (int)OK;
        }
        AlertCloseEvent evt = new AlertCloseEvent();
        evt.detail = (uint)detail;
        evt.target = this;
        // The handler runs before the panel is closed, so it can still read the panel and its
        // fields through evt.target.
        if (closeHandler != null)
        {
            closeHandler(evt);
        }
        // Removes the panel from the manager's list and starts its hide animation, or destroys it
        // when it has no Animator.
        PopUpManager.ClosePopUp(this);
    }

    void OnDestroy()
    {
        yesBtn.onClick.RemoveAllListeners();
        noBtn.onClick.RemoveAllListeners();
        cancelBtn.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// flags defaults to OK, which gives a one-button dialog. The panel is returned so callers can
    /// set custom labels afterwards; those setters override the default texts chosen here.
    /// </summary>
    public static AlertPanel Show(string title, string content, uint flags = OK, AlertPanelCloseDelegate closeHandler = null)
    {
        AlertPanel panel = PopUpManager.AddPopUp<AlertPanel>("Prefabs/UI/AlertPanel", null);
        panel.flags = flags;
        panel.closeHandler = closeHandler;
        panel.contentText.text = content;
        // A null title falls back to the text Language.GetStr returns for "Public"/"tip"; an empty
        // string is kept as given.
        if (title == null)
        {
            title = Language.GetStr("Public", "tip");
        }
        panel.titleText.text = title;
        // The yes button is shown when either OK or YES is requested, and OK wins the label when
        // both are set: flags = OK | YES shows the "ok" text.
        if ((flags & OK) == 0 && (flags & YES) == 0)
        {
            panel.yesBtn.gameObject.SetActive(false);
        }
        else
        {
            panel.yesBtn.gameObject.SetActive(true);
            if ((flags & OK) != 0)
            {
                panel.yesBtnText.text = Language.GetStr("Public", "ok");
            }
            else if ((flags & YES) != 0)
            {
                panel.yesBtnText.text = Language.GetStr("Public", "yes");
            }
        }
        // NO and CANCEL each toggle only their own button, so any combination of the three buttons
        // can appear.
        if ((flags & NO) == 0)
        {
            panel.noBtn.gameObject.SetActive(false);
        }
        else
        {
            panel.noBtn.gameObject.SetActive(true);
            panel.noBtnText.text = Language.GetStr("Public", "no");
        }
        if ((flags & CANCEL) == 0)
        {
            panel.cancelBtn.gameObject.SetActive(false);
        }
        else
        {
            panel.cancelBtn.gameObject.SetActive(true);
            panel.cancelBtnText.text = Language.GetStr("Public", "cancel");
        }

        return panel;
    }

    /// <summary>
    /// Overload for callers that want the default title; it passes a null title to the full Show.
    /// </summary>
    public static AlertPanel Show(string content, uint flags = OK, AlertPanelCloseDelegate closeHandler = null)
    {
        return Show(null, content, flags, closeHandler);
    }
}
