/// <summary>
/// List row with a selected flag that ButtonUtil's TabSelected and TabUnselect set; subclasses
/// override selected to display it.
/// </summary>
public class SelectItemRenderer : ItemRenderer
{
    private bool m_Selected;

    public SelectItemRenderer() { }

#pragma warning disable 0109
    public virtual bool selected
    {
        get
        {
            return m_Selected;
        }
        set
        {
            m_Selected = value;
        }
    }
}
#pragma warning restore 0109
