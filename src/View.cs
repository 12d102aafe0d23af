/*
 * Base for panels that show and hide. When an Animator is present, it plays the state named "Show"
 * or "Hide" on layer 0 from its start. In that case the public ShowComplete and HideComplete are
 * the callbacks for the end of the clip. With no Animator, or when Play throws, the matching
 * complete hook runs at once. Hiding ends by deactivating the object in OnHideComplete, so an
 * override must call the base to keep that behaviour. The visible property is the usual entry
 * point and acts only when the value really changes.
 */
using UnityEngine;

/// <summary>
/// view层基类
/// </summary>
public class View : DGUI
{
    protected virtual void Awake() { }

    protected virtual void OnDestroy() { }

    public void Show()
    {
        // The object is activated first so that its Animator can play and OnWillShow sees an
        // active object.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        OnWillShow();
        Animator anim = GetComponent<Animator>();
        if (anim != null)
        {
            try
            {
                // Playing from normalized time 0 restarts the clip even if it was partway through,
                // for example a Hide cut short by a Show.
                anim.Play("Show", 0, 0f);
            }
            catch (System.Exception ex)
            {
                Debuger.LogWarning(ex.Message);
                OnShowComplete();
            }
        }
        else
        {
            OnShowComplete();
        }
    }

    protected virtual void OnWillShow() { }

    /// <summary>
    /// 动画播放回调
    /// </summary>
    public void ShowComplete()
    {
        OnShowComplete();
    }
    protected virtual void OnShowComplete() { }

    public void Hide()
    {
        // The object stays active while the Hide clip plays and is deactivated only in
        // OnHideComplete.
        OnWillHide();
        Animator anim = GetComponent<Animator>();
        if (anim != null)
        {
            try
            {
                anim.Play("Hide", 0, 0f);
            }
            catch (System.Exception ex)
            {
                Debuger.LogWarning(ex.Message);
                OnHideComplete();
            }
        }
        else
        {
            OnHideComplete();
        }
    }

    protected virtual void OnWillHide() { }

    /// <summary>
    /// 动画播放回调
    /// </summary>
    public void HideComplete()
    {
        OnHideComplete();
    }
    protected virtual void OnHideComplete()
    {
        gameObject.SetActive(false);
    }

    private bool m_Visible = false;
    public bool visible
    {
        get { return m_Visible; }
        set
        {
            // Show or Hide runs only on a real change, so setting true twice plays the Show clip
            // once. Calling Show or Hide directly does not update m_Visible.
            bool old = m_Visible;
            m_Visible = value;
            if (old == m_Visible)
            {
                return;
            }
            if (m_Visible)
            {
                Show();
            }
            else
            {
                Hide();
            }
            OnVisibleChanged();
        }
    }

    protected virtual void OnVisibleChanged() { }
}
