/*
 * Switches between pages. Init stores the page size and the total count. SetPage clamps the page
 * to the range from 1 to the page count, shows "current / count", disables the previous or next
 * button at either end and raises PageChangedEvent. Prev and Next step by one through SetPage.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PagerView : MonoBehaviour {
    public Button leftBtn;
    public Button rightBtn;
    public Text pageTxt;

    public IntegerEvent PageChangedEvent = new IntegerEvent();

    private int numPerPage;
    private int total;
    private int m_CurrentPage;

    public PagerView() { }

    /// <summary>
    /// Init doesn't refresh the display; call SetPage afterwards to show the first page.
    /// </summary>
    public void Init(int numPerPage, int total)
    {
        this.numPerPage = numPerPage;
        this.total = total;
    }

    public void Prev()
    {
        SetPage(currentPage - 1);
    }

    public void Next()
    {
        SetPage(currentPage + 1);
    }

    public void SetPage(int page)
    {
        // Page count is total divided by page size, rounded up, with a minimum of 1: total 23 with
        // 10 per page gives 3, total 0 gives 1, and page 5 is clamped to 3.
        int PageCount = Mathf.Max(Mathf.CeilToInt((float)total / numPerPage), 1);
        m_CurrentPage = Mathf.Clamp(page, 1, PageCount);
        pageTxt.text = string.Empty + m_CurrentPage + " / " + PageCount;
        leftBtn.interactable = m_CurrentPage == 1 ? false : true;
        rightBtn.interactable = m_CurrentPage == PageCount ? false : true;
        // The event fires even when the page hasn't changed, so Next on the last page raises the
        // same number again.
        PageChangedEvent.Invoke(m_CurrentPage);
    }

    public int currentPage
    {
        get
        {
            return m_CurrentPage;
        }
    }
}
