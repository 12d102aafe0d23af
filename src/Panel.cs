/*
 * Base of the game's panels. Show activates the panel and plays "PanelOpen" on its Animator; Close
 * raises WillClose and plays "PanelClose". The clips end with the events PanelShowEnd and
 * PanelCloseEnd, which raise Shown and Closed. With no Animator both ends come at once. The event
 * names differ from the subclasses' own Awake, ShowComplete, CloseComplete and OnCloseComplete.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel : MonoBehaviour
{
    public Text titleTxt;

    public GameEvent Shown = new GameEvent();
    public GameEvent WillClose = new GameEvent();
    public GameEvent Closed = new GameEvent();

    private bool shown;

    public virtual void Show()
    {
        shown = false;
        gameObject.SetActive(true);
        Animator anim = GetComponent<Animator>();
        if (anim != null)
        {
            anim.Play("PanelOpen", 0, 0f);
        }
        else
        {
            PanelShowEnd();
        }
    }

    public virtual void Close()
    {
        WillClose.Invoke();
        Animator anim = GetComponent<Animator>();
        if (anim != null)
        {
            anim.Play("PanelClose", 0, 0f);
        }
        else
        {
            PanelCloseEnd();
        }
    }

    /// <summary>
    /// called by animation
    /// </summary>
    public void PanelShowEnd()
    {
        shown = true;
        Shown.Invoke();
    }

    /// <summary>
    /// called by animation
    /// </summary>
    public void PanelCloseEnd()
    {
        shown = false;
        Closed.Invoke();
    }

    public void Enable()
    {
        gameObject.SetActive(true);
    }

    public void Disable()
    {
        gameObject.SetActive(false);
    }

    public bool IsShown()
    {
        return shown;
    }
}
