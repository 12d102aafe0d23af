/*
 * Base class giving pop-ups an open and a close sequence. Open runs BeforeShow, then plays
 * "PanelShow" on an Animator if there is one, or goes straight to OpenComplete and Shown. Close
 * plays "PanelHide" or goes straight to CloseComplete, which calls Remove. With an Animator, the
 * animations must call OpenComplete and CloseComplete themselves, or Shown and Remove never run.
 */
using UnityEngine;

public class PopUpPanel : MonoBehaviour
{
    private bool _modal = false;
    public bool modal
    {
        get
        {
            return _modal;
        }
        set
        {
            _modal = value;
        }
    }

    public void Open()
    {
        this.BeforeShow();

        Animator animator = GetComponent<Animator>();
        if (animator != null)
        {
            animator.Play("PanelShow", 0, 0.0f);
        }
        else
        {
            OpenComplete();
        }
    }

    /// <summary>
    /// called by animation
    /// </summary>
    public void OpenComplete()
    {
        this.Shown();
    }

    protected virtual void BeforeShow()
    {
    }
    
    protected virtual void Shown()
    {
    }

    public void Close()
    {
        Animator animator = GetComponent<Animator>();
        if (animator != null)
        {
            animator.Play("PanelHide", 0, 0.0f);
        }
        else
        {
            CloseComplete();
        }
    }

    /// <summary>
    /// called by animation
    /// </summary>
    public void CloseComplete()
    {
        Remove();
    }

    /// <summary>
    /// The default destroys the object; Toast overrides this to keep its object for reuse.
    /// </summary>
    public virtual void Remove()
    {
        Destroy(gameObject);
    }
}
