/*
 * Keeps exactly one selected tab among the ToggleView children of this object and reports the
 * selected position through ToggleChangedEvent. Awake collects the children in sibling order and
 * Start selects the first one. Each child then sends its toggle changes back here through
 * OnToggleValueChanged. The stored index lets a click on the tab that is already selected raise no
 * event, while SetIndex always raises one.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 多选项卡切换
/// </summary>
public class ToggleGroupView : MonoBehaviour
{
    public ToggleGroup toggleGroup;
    /// <summary>
    /// Listeners receive the zero-based sibling index of the newly selected tab.
    /// </summary>
    public IntegerEvent ToggleChangedEvent = new IntegerEvent();

    ToggleView[] toggleViews;
    int index;

    void Awake()
    {
        if (toggleGroup == null)
        {
            toggleGroup = GetComponent<ToggleGroup>();
        }
        // Slot i holds the ToggleView of child i, so positions here match the sibling indexes read
        // in OnToggleValueChanged.
        toggleViews = new ToggleView[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            toggleViews[i] = transform.GetChild(i).GetComponent<ToggleView>();
        }
    }

    void Start()
    {
        SetIndex(0);
    }

    void OnDestroy()
    {
        ToggleChangedEvent.RemoveAllListeners();
    }

    public void SetTitles(string[] titles)
    {
        // titles needs at least one entry per child, and titles[i] goes to child i.
        for (int i = 0; i < toggleViews.Length; i++)
        {
            toggleViews[i].SetTitle(titles[i]);
        }
    }

    public void SetIndex(int index)
    {
        // The index is stored before the toggles change. Turning a toggle on calls back into
        // OnToggleValueChanged, which then finds idx equal to index and stays silent, so the
        // Invoke below is the only event raised.
        this.index = index;
        for (int i = 0; i < toggleViews.Length; i++)
        {
            toggleViews[i].toggle.isOn = i == index;
        }
        Debuger.LogWarning("SetIndex " + index);
        ToggleChangedEvent.Invoke(index);
    }

    public void OnToggleValueChanged(ToggleView toggleView)
    {
        // A tab turning off also arrives here, but only the tab turning on counts.
        if (toggleView.toggle.isOn)
        {
            int idx = toggleView.transform.GetSiblingIndex();
            if (idx != index)
            {
                index = idx;
                Debuger.LogWarning("OnToggleValueChanged " + idx);
                ToggleChangedEvent.Invoke(idx);
            }
        }
    }
}
