/*
 * Shows one child View at a time. Awake collects the children in sibling order and hides each one
 * at once, without animation. Setting viewIndex then makes the chosen child visible, makes all the
 * others invisible, and remembers the chosen child as currentView.
 */
using UnityEngine;

/// <summary>
/// 通用的面板堆栈
/// </summary>
public class ViewStack : View
{
    public View[] viewArr;

    View _currentView = null;

    int m_ViewIndex = -1;

    protected override void Awake()
    {
        viewArr = new View[transform.childCount];
        for (int i = 0; i < viewArr.Length; i++)
        {
            Transform child = transform.GetChild(i);
            View view = child.gameObject.GetComponent<View>();
            if (view != null)
            {
                viewArr[i] = view;
                // HideComplete skips the Hide clip and only deactivates the child, which matches
                // the child's visible flag still being false.
                view.HideComplete();
            }
        }
    }

    /// <summary>
    /// 当前显示的界面
    /// </summary>
    public int viewIndex
    {
        get { return m_ViewIndex; }
        set
        {
            // m_ViewIndex starts at -1, so the first assignment always runs, even when the value
            // is 0.
            if (m_ViewIndex == value)
            {
                return;
            }
            // A value with no matching child makes every child invisible, while currentView keeps
            // its previous view.
            for (int i = 0; i < viewArr.Length; i++)
            {
                bool visible = i == value;
                View view = viewArr[i];
                if (view == null) continue;
                view.visible = visible;
                if (visible)
                {
                    _currentView = view;
                }
            }
            m_ViewIndex = value;
        }
    }

    public View currentView
    {
        get { return _currentView; }
    }
}
