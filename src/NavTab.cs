/*
 * Runs a tab bar. Awake adds a NavTabButton to every child of "Tabs" and applies any stored
 * titles. Choosing a tab selects it, deselects the others, switches the linked ViewStack and
 * raises NavTabChanged with the index. currentIndex starts at int.MinValue to mean that nothing
 * has been chosen, and Start selects tab 0 only if no index was set before then.
 */
using UnityEngine;

/// <summary>
/// 左右导航条
/// </summary>
public class NavTab : DGUI
{
    public Transform tabContainer;
    public NavTabButton[] tabBtns;
    public ViewStack viewStack;

    /// <summary>
    /// Listeners receive the new index, or -1 when all tabs are deselected; they are removed when
    /// the tab bar is destroyed.
    /// </summary>
    public GameIntEvent NavTabChanged = new GameIntEvent();

    private string[] titleArr;
    private int currentIndex = int.MinValue;

    public NavTab() { }

    protected virtual void Awake()
    {
        tabContainer = transform.Find("Tabs");

        tabBtns = new NavTabButton[tabContainer.childCount];
        for (int i = 0; i < tabBtns.Length; i++)
        {
            NavTabButton btn = tabContainer.GetChild(i).gameObject.AddComponent<NavTabButton>();
            btn.OnClick = OnTabBtnClick;
            btn.selected = false;
            tabBtns[i] = btn;
        }

        SetTitles(titleArr);
    }

    protected virtual void Start()
    {
        if (currentIndex == int.MinValue)
        {
            navTabIndex = 0;
        }
    }

    protected virtual void OnDestroy()
    {
        NavTabChanged.RemoveAllListeners();
    }

    protected virtual void OnEnabled()
    {
        OnTabBtnClick(-1);
        navTabIndex = navTabIndex;
    }

    public void SetTitles(string[] titleArr)
    {
        this.titleArr = titleArr;
        if (titleArr == null)
        {
            return;
        }
        for (int i = 0; i < tabBtns.Length; ++i)
        {
            // titleArr needs at least as many entries as there are tabs; any extra entries are
            // ignored.
            tabBtns[i].label.text = titleArr[i];
        }
    }

    public int navTabIndex
    {
        get
        {
            return currentIndex;
        }
        set
        {
            OnTabBtnClick(value);
        }
    }

    public void UnSelected()
    {
        OnTabBtnClick(-1);
    }

    private void OnTabBtnClick(int index)
    {
        // Setting the current index again does nothing, so navTabIndex = 2 twice raises
        // NavTabChanged only once.
        if (currentIndex == index)
        {
            return;
        }
        for (int i = 0; i < tabBtns.Length; i++)
        {
            NavTabButton tabBtn = tabBtns[i];
            // An index outside the range, such as -1, leaves every tab deselected.
            tabBtn.selected = i == index ? true : false;
        }
        currentIndex = index;
        if (viewStack != null)
        {
            // The linked view stack receives the same index as the tab bar, including -1.
            viewStack.viewIndex = currentIndex;
        }

        NavTabChanged.Invoke(index);
    }
}
