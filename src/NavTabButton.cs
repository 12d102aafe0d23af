/*
 * Represents a single tab. Awake finds the "Text" label, the Animator and the Button, and forwards
 * each click to OnClick as the tab's sibling index. OnClick is set by NavTab. Setting selected
 * plays "TabBtnEnabled" or "TabBtnDisabled".
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 导航条按钮
/// </summary>
public class NavTabButton : DGUI
{
    public CallBackUtil.IntegerCallBack OnClick;
    public Text label;
    public Animator animator;

    private Button button;
    private bool m_Selected;

    public NavTabButton() { }

    protected virtual void Awake()
    {
        label = transform.Find("Text").GetComponent<Text>();
        animator = GetComponent<Animator>();
        button = GetComponent<Button>();
        button.onClick.AddListener(OnButtonClick);
    }

    void OnButtonClick()
    {
        // The sibling index is the tab's position in its parent, which matches NavTab's array
        // index as long as the tab order is not changed. OnClick must be set before the first
        // click.
        OnClick(transform.GetSiblingIndex());
    }

    protected virtual void OnDestroy()
    {
        button.onClick.RemoveAllListeners();
    }

    protected virtual void OnEnable()
    {
        // Assigning the stored value to itself replays the matching animation when the object is
        // re-enabled, so the look matches m_Selected.
        selected = selected;
    }

    public bool selected
    {
        get
        {
            return m_Selected;
        }
        set
        {
            m_Selected = value;
            if (animator)
            {
                if (value)
                {
                    // Each assignment plays from time 0 on layer 0, even when the value hasn't
                    // changed.
                    animator.Play("TabBtnEnabled", 0, 0.0f);
                }
                else
                {
                    animator.Play("TabBtnDisabled", 0, 0.0f);
                }
            }
        }
    }
}
